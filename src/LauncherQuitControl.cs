/*
 * Quit command: runs the base command handling, then calls Application.Quit, which has no effect
 * inside the Unity editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LauncherQuitControl : ControllBase
{
    public override void SetCommand(string _CommandType, string strOption)
    {
        base.SetCommand(_CommandType, strOption);
    }

    public override void CommandEventInvoke()
    {
        base.CommandEventInvoke();
        Application.Quit();
    }
}
