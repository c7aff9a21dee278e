/*
 * A Text subclass adding nothing; buttons and toggles reference their labels by this type.
 */
using UnityEngine.UI;

public class SolvotixUIText : Text
{
}
