/// <summary>
/// Two view modes, Reduction (1) and Expansion (2), sit between the _BEGIN and _END markers, and
/// _BEGIN is the default zero value.
/// </summary>
public enum UI_VIEW
{
    _BEGIN = default,
    Reduction,
    Expansion,

    _END
}
