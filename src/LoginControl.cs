/*
 * Handles a login command whose option holds an id and password separated by '/', passing both to
 * the launcher's login wait.
 */
using System;
using UnityEngine.Networking;

public class LoginControl : ControllBase
{
    public override void SetCommand(string _CommandType, string strOption)
    {
        base.SetCommand(_CommandType, strOption);
    }

    public override void CommandEventInvoke()
    {
        base.CommandEventInvoke();
        
        //Command에 대한 Parameter 수행
        string[] strParam = m_Option.Split('/');
        // An option with no '/' splits into one element and is ignored.
        if (strParam.Length < 2) return;
        
        string id = strParam[0];
        string pw = strParam[1];
        
        var launcher = LauncherManager.instance;
        launcher.WaitLogin(id, pw);
       
    }

}
