/*
 * Dialog subclass that adds nothing, so it behaves exactly like the base dialog.
 */
using UnityEngine;
using UnityEngine.UI;

using uTools;
public class DlgLoading : Dialog
{
}
