/*
 * Turns an incoming command into a start request for the simulator UI; the command's option string
 * is never read.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SimulatorExeControl : ControllBase
{
    public override void SetCommand(string _CommandType, string strOption)
    {
        base.SetCommand(_CommandType, strOption);
    }

    public override void CommandEventInvoke()
    {
        base.CommandEventInvoke();
        MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_Control(UIControl_Type.START));
    }


}
