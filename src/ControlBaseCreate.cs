/// <summary>
/// Factory with overridable hooks: the launcher hook returns a new default ControllBase, and the
/// simulator hook returns null.
/// </summary>
public class ControlBaseCreate
{
    public virtual ControllBase GetControllBaseLaucnher(LAUNCHER_COMMAND lAUNCHER_COMMAND, string Option)
    {
        return new ControllBase();
    }

    public virtual ControllBase GetControllBaseSimulator(SIMULATOR_COMMAND sIMULATOR_COMMAND, string Option)
    {
        return null;
    }
}
