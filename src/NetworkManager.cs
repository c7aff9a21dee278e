using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebMsg;

/// <summary>
/// 라이선스 서버 요청과 응답 처리. 응답은 {"result":1,"data":{...}} (옵션만 NetworktoOptionList),
/// 오류 result 는 WebNetworkManager 가 알리고 여기로 오지 않는다.
/// </summary>
public class NetworkManager
{
    public static NetworkManager Instance { get; } = new NetworkManager();

    public UserInfo userInfo;
    public bool IsConnected;
    string sessionKey = string.Empty;

    static WebMessageManager Web { get { return WebMessageManager.instance; } }
    static MainUIManager UI { get { return MainUIManager.instance; } }
    static JToken Data(string response) { return JObject.Parse(response)["data"]; }

    public void RequestLogin(string id, string pw)
    {
        Web.PostRequestLauncherLogin(id, pw, (response, msg) =>
        {
            JToken data = Data(response);
            userInfo = data.ToObject<UserInfo>();
            sessionKey = (string)data["session_key"];
            LauncherManager.instance.SetIDPW(id, pw);
            LauncherManager.instance.AutoLoginSave(id, pw);
            LauncherManager.instance.EnableAutoLogin(true);
            Web.PostRequestLauncherOptionInfo(userInfo.userIDX.ToString(), (options, msg2) =>
            {
                foreach (NetworktoOption option in JsonConvert.DeserializeObject<NetworktoOptionList>(options).data)
                {
                    LauncherManager.instance.SetOption(option.ID, option.state);
                }
                UI.UIClose(UI_TYPE.MAIN);
                UI.UIOpen(UI_TYPE.SIMULATOR);
                SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.success);
            });
        });
    }

    public void RequestLogout()
    {
        Web.PostRequestLauncherLogout(userInfo.userIDX.ToString(), string.Empty, sessionKey, (response, msg) => LauncherManager.instance.LogoutSuccess());
    }

    public void RequestSignup(string id, string pw, string retypingPw, string nation, string organization, string userMail)
    {
        Web.PostRequestLauncherSignup(id, pw, retypingPw, nation, organization, userMail, (response, msg) =>
        {
            UI.NoticeAlarm("Sign up is complete.");
            UI.UiRefresh(UI_TYPE.MAIN);
        });
    }

    public void RequestSendConfirmationMail(string userMail)
    {
        Web.PostRequestSendVerifyEmail(userMail, (response, msg) => UI.NoticeAlarm("A confirmation mail has been sent."));
    }

    public void RequestModifyUserInfo(string nation, string organization, string userMail, string pw, string retypingPw, string adminKey)
    {
        Web.PostRequestModifyUserInfoV2(userInfo.userIDX, nation, organization, userMail, pw, retypingPw, adminKey, (response, msg) =>
            Web.PostRequestGetUserInfo(userInfo.userIDX, (info, msg2) =>
            {
                userInfo = Data(info).ToObject<UserInfo>();
                UI.UiRefresh(UI_TYPE.MODIFY);
            }));
    }

    public void RequestModifyUserPassword(string pw, string retypingPw)
    {
        Web.PostRequestModifyUserPassword(userInfo.userIDX, pw, retypingPw, (response, msg) =>
        {
            UI.NoticeAlarm("The password has been changed.");
            UI.UIClose(UI_TYPE.CHANGEPASSWORD);
        });
    }

    public void RequestSimulatorStart(string strVersion)
    {
        Web.PostRequestLauncherExecute(userInfo.userIDX, strVersion, (response, msg) => LauncherManager.instance.SimulatorStart(strVersion));
    }

    public void RequestScenarioRunnderVersion(string strFileName)
    {
        Web.PostRequestGetScenarioRunner(strFileName, (response, msg) =>
        {
            S3Loader.instance.FindVersion(Data(response)["runner_version"].ToObject<List<string>>());
            UI.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorInvokeParam("CheckScenarioRunner"));
        });
    }

    public void VersionPresetTest(string customerId)
    {
        Web.PostRequestVersionPresetTest(customerId, (response, msg) =>
        {
            userInfo.preset_name = (string)Data(response)["preset_name"];
            UI.UiRefresh(UI_TYPE.SIMULATOR);
        });
    }

    public string GetHelpURL(string strFileName)
    {
        return string.Empty;
    }
}
