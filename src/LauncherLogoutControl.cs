/// <summary>
/// Logout command: after the base handling it closes the simulator UI, reopens the main UI at the
/// ID-check login state, and reports success to the simulator control manager with the launcher in
/// the login-wait stage.
/// </summary>
public class LauncherLogoutControl : ControllBase
{
    public override void SetCommand(string _CommandType, string strOption)
    {
        base.SetCommand(_CommandType, strOption);
    }

    public override void CommandEventInvoke()
    {
        base.CommandEventInvoke();
        MainUIManager.instance.UIClose(UI_TYPE.SIMULATOR);
        MainUIManager.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_IDCHECK));

        SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LAUNCHER_LOGOUT.ToString(), CONTROL_RESULT.success);
    }
}
