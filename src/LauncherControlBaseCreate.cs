/*
 * Factory that creates a new control object matching the launcher command and passes it the
 * command name and option string before returning it.
 */
using UnityEngine;

public class LauncherControlBaseCreate : ControlBaseCreate
{
    public override ControllBase GetControllBaseLaucnher(LAUNCHER_COMMAND lAUNCHER_COMMAND, string Option)
    {
        ControllBase controllBase = null;

        // A command without a case here leaves controllBase null, so the SetCommand call below
        // throws NullReferenceException.
        switch (lAUNCHER_COMMAND)
        {
            case LAUNCHER_COMMAND.LOGIN:
                controllBase = new LoginControl();
                break;
            case LAUNCHER_COMMAND.SIMULATOR_SELECT:
                controllBase = new SimulatorSelectControl();
                break;
            case LAUNCHER_COMMAND.SIMULATOR_INSTALL:
                controllBase = new SimulatorInstallControl();
                break;
            case LAUNCHER_COMMAND.SIMULATOR_EXE:
                controllBase = new SimulatorExeControl();
                break;
            case LAUNCHER_COMMAND.LAUNCHER_QUIT:
                controllBase = new LauncherQuitControl();
                break;
            case LAUNCHER_COMMAND.LAUNCHER_LOGOUT:
                controllBase = new LauncherLogoutControl();
                break;
        }


        // The enum name is passed as text, e.g. LAUNCHER_COMMAND.LOGIN becomes "LOGIN".
        controllBase.SetCommand(lAUNCHER_COMMAND.ToString(), Option);

        return controllBase;
    }
}
