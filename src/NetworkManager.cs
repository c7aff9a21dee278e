/*
 * Sends the launcher's licence-server requests and handles their successful replies. Each Request
 * method stores any value its reply handler will need, then posts through WebMessageManager with a
 * matching Receive method as the callback. Login is a chain: ReceiveLogin stores the user and
 * session key and saves the credentials, then asks for options, and ReceiveOptionInfo finishes by
 * switching the UI and reporting success to SimulatorControlManager. This class sets userInfo only
 * in ReceiveLogin and ReceiveUserInfo, so the methods that read userInfo.userIDX need a finished
 * login.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebMsg;

/// <summary>
/// 라이선스 서버 요청과 응답 처리. 응답은 {"result":1,"data":{...}} (옵션만 NetworktoOptionList),
/// 오류 result 는 WebNetworkManager 가 알리고 여기로 오지 않는다.
/// Receive* 는 각 요청의 성공 응답 처리 (응답 문자열을 받는다).
/// </summary>
public class NetworkManager
{
    public static NetworkManager Instance { get; } = new NetworkManager();

    public UserInfo userInfo;
    public bool IsConnected;
    string sessionKey = string.Empty;
    /// <summary>
    /// Each field holds only the latest request's value, so a second request sent before the first
    /// reply arrives overwrites it for both handlers.
    /// </summary>
    string loginID, loginPW, startVersion; // what a request's reply handler needs

    static WebMessageManager Web { get { return WebMessageManager.instance; } }
    static MainUIManager UI { get { return MainUIManager.instance; } }
    /// <summary>
    /// Parses the whole reply as a JSON object and returns its "data" member, which is null when
    /// the reply has no such key.
    /// </summary>
    static JToken Data(string response) { return JObject.Parse(response)["data"]; }

    public void RequestLogin(string id, string pw)
    {
        loginID = id;
        loginPW = pw;
        Web.PostRequestLauncherLogin(id, pw, ReceiveLogin);
    }

    public void ReceiveLogin(string response, Message msg)
    {
        JToken data = Data(response);
        userInfo = data.ToObject<UserInfo>();
        // The session key is kept apart from UserInfo, which has no field for it; RequestLogout
        // sends it back.
        sessionKey = (string)data["session_key"];
        LauncherManager.instance.SetIDPW(loginID, loginPW);
        LauncherManager.instance.AutoLoginSave(loginID, loginPW);
        LauncherManager.instance.EnableAutoLogin(true);
        // The option request goes out only after the login reply, and its handler completes the
        // login flow.
        Web.PostRequestLauncherOptionInfo(userInfo.userIDX.ToString(), ReceiveOptionInfo);
    }

    public void ReceiveOptionInfo(string response, Message msg)
    {
        foreach (NetworktoOption option in JsonConvert.DeserializeObject<NetworktoOptionList>(response).data)
        {
            LauncherManager.instance.SetOption(option.ID, option.state);
        }
        UI.UIClose(UI_TYPE.MAIN);
        UI.UIOpen(UI_TYPE.SIMULATOR);
        // The command name "LOGIN" lets SetControlState match a pending remote LOGIN command and
        // answer it.
        SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.success);
    }

    /// <summary>
    /// Uses the session key from ReceiveLogin and dereferences userInfo, so it needs a prior login.
    /// </summary>
    public void RequestLogout() => Web.PostRequestLauncherLogout(userInfo.userIDX.ToString(), string.Empty, sessionKey, ReceiveLogout);

    public void ReceiveLogout(string response, Message msg) => LauncherManager.instance.LogoutSuccess();

    public void RequestSignup(string id, string pw, string retypingPw, string nation, string organization, string userMail) => Web.PostRequestLauncherSignup(id, pw, retypingPw, nation, organization, userMail, ReceiveSignup);

    public void ReceiveSignup(string response, Message msg)
    {
        UI.NoticeAlarm("Sign up is complete.");
        UI.UiRefresh(UI_TYPE.MAIN);
    }

    public void RequestSendConfirmationMail(string userMail) => Web.PostRequestSendVerifyEmail(userMail, ReceiveConfirmationMail);

    public void ReceiveConfirmationMail(string response, Message msg) => UI.NoticeAlarm("A confirmation mail has been sent.");

    public void RequestModifyUserInfo(string nation, string organization, string userMail, string pw, string retypingPw, string adminKey) => Web.PostRequestModifyUserInfoV2(userInfo.userIDX, nation, organization, userMail, pw, retypingPw, adminKey, ReceiveModifyUserInfo);

    /// <summary>
    /// The local userInfo is not patched: the user is fetched again, and ReceiveUserInfo replaces
    /// it.
    /// </summary>
    public void ReceiveModifyUserInfo(string response, Message msg) => Web.PostRequestGetUserInfo(userInfo.userIDX, ReceiveUserInfo);

    public void ReceiveUserInfo(string response, Message msg)
    {
        // ToObject builds a new UserInfo, so a preset_name set earlier by ReceiveVersionPreset is
        // kept only if this reply carries it.
        userInfo = Data(response).ToObject<UserInfo>();
        UI.UiRefresh(UI_TYPE.MODIFY);
    }

    public void RequestModifyUserPassword(string pw, string retypingPw) => Web.PostRequestModifyUserPassword(userInfo.userIDX, pw, retypingPw, ReceiveModifyUserPassword);

    public void ReceiveModifyUserPassword(string response, Message msg)
    {
        UI.NoticeAlarm("The password has been changed.");
        UI.UIClose(UI_TYPE.CHANGEPASSWORD);
    }

    public void RequestSimulatorStart(string strVersion)
    {
        startVersion = strVersion;
        Web.PostRequestLauncherExecute(userInfo.userIDX, strVersion, ReceiveSimulatorStart);
    }

    /// <summary>
    /// Starts the version stored by RequestSimulatorStart rather than anything in the reply.
    /// </summary>
    public void ReceiveSimulatorStart(string response, Message msg) => LauncherManager.instance.SimulatorStart(startVersion);

    public void RequestScenarioRunnderVersion(string strFileName) => Web.PostRequestGetScenarioRunner(strFileName, ReceiveScenarioRunnerVersion);

    public void ReceiveScenarioRunnerVersion(string response, Message msg)
    {
        // The "runner_version" array goes to S3Loader first, then the SIMULATOR UI is asked to run
        // its "CheckScenarioRunner" step.
        S3Loader.instance.FindVersion(Data(response)["runner_version"].ToObject<List<string>>());
        UI.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorInvokeParam("CheckScenarioRunner"));
    }

    public void VersionPresetTest(string customerId) => Web.PostRequestVersionPresetTest(customerId, ReceiveVersionPreset);

    public void ReceiveVersionPreset(string response, Message msg)
    {
        // Only preset_name changes; the other user fields stay as they were.
        userInfo.preset_name = (string)Data(response)["preset_name"];
        UI.UiRefresh(UI_TYPE.SIMULATOR);
    }

    public string GetHelpURL(string strFileName)
    {
        return string.Empty;
    }
}
