// Account jobs through the player's scene against the licence-server stand-in, which refuses
// every request; what follows a successful reply begins behind the check: the test hands
// NetworkManager's reply handler a success reply.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WebMsg;
using Xunit;

/// <summary>
/// Each test builds its own LauncherFixture in a using block, so the fixture is disposed when the
/// test ends. The helpers below read the scene by path and read the server's recorded requests by
/// route.
/// </summary>
public class AccountTests
{
    /// <summary>
    /// This login reply is fed to ReceiveLogin and, once edited, to ReceiveUserInfo. Its userIDX 7
    /// comes back as every later customer_id, and session_key S1 as the logout session key. userID
    /// and preset_name form the caption, and totalPlayTime 90061 seconds shows as 25:01:01 (25 h, 1
    /// min, 1 s).
    /// </summary>
    const string User = "{\"result\":1,\"data\":{\"userIDX\":7,\"userID\":\"tester\",\"userMail\":\"t@lab.example\",\"userOrganization\":\"Lab\",\"userNation\":\"Korea\",\"conccurentMaxCount\":3,\"lastConnectionTime\":1704164645,\"totalPlayTime\":90061,\"expireTime\":1735689600,\"adminAccount\":0,\"preset_name\":\"Basic\",\"maintenance_time\":\"2099-01-01 00:00:00\",\"session_key\":\"S1\"}}";
    /// <summary>
    /// This option-info reply holds a single option in state 1. After it Town reads OptionValue 1,
    /// and after logout it reads 0.
    /// </summary>
    const string Options = "{\"result\":1,\"data\":[{\"ID\":10001001,\"state\":1}]}";
    const string Success = "{\"result\":1}";

    static LauncherScene Started(LauncherFixture f)
    {
        var scene = f.Start();
        Assert.True(f.Started());
        return scene;
    }

    /// <summary>
    /// Feeds the replies in the order the first test shows. The login reply comes first, and its
    /// success makes the launcher post optioninfo; the option info follows.
    /// </summary>
    static LauncherScene LoggedIn(LauncherFixture f)
    {
        var scene = Started(f);
        NetworkManager.Instance.RequestLogin("tester", "secret");
        NetworkManager.Instance.ReceiveLogin(User, null);
        NetworkManager.Instance.ReceiveOptionInfo(Options, null);
        return scene;
    }

    /// <summary>
    /// Waits through f.Until for a request on the route and returns the newest one. When none
    /// arrives it returns null, so reading .Form on the result throws and the test fails.
    /// </summary>
    static LicenseServer.Request Posted(LauncherFixture f, string path) =>
        f.Until(() => f.Server.Requests.Any(r => r.Path == path)) ? f.Server.Requests.Last(r => r.Path == path) : null;
    static int Count(LauncherFixture f, string path) => f.Server.Requests.Count(r => r.Path == path);
    /// <summary>
    /// True when the count for the route stays at n or below for 0.5 s, which shows that no further
    /// request was posted in that time.
    /// </summary>
    static bool NoMore(LauncherFixture f, string path, int n) => !f.Until(() => Count(f, path) > n, 0.5f);
    static string Notice(LauncherScene s) => s.Find("NOTICEALARM/m_NoticeText").GetComponent<Text>().text;
    static string Field(LauncherScene s, string path) => s.Find(path).GetComponent<InputField>().text;
    static bool Shown(LauncherScene s, string path) => s.Find(path).activeInHierarchy;
    /// <summary>
    /// Reads a field of SimulatorControlManager.instance by its name, as with m_eStage and
    /// m_Control below.
    /// </summary>
    static object Control(string field) => SceneBuilder.Get(SimulatorControlManager.instance, field);
    static bool BrowserCollider(LauncherScene s) => ((MeshCollider)SceneBuilder.Get(s.Dialog(UI_TYPE.SIMULATOR), "m_mcNoteBrowser")).enabled;
    /// <summary>
    /// The first option of the Map category in the user's option list.
    /// </summary>
    static Option Town => LauncherManager.instance.m_userOptionListData.DicCategortyOption[OPTION_CATEGORY.Map].ListCategortyOption[0];

    [Fact]
    public void LoginIsRefusedAndASuccessReplyOpensTheSimulator()
    {
        using var f = new LauncherFixture();
        var s = Started(f);
        s.Run("type MAIN/LoginPage/ID tester");
        s.Run("type MAIN/LoginPage/PW secret");
        s.Run("click MAIN/LoginPage/SignIn/m_btnLogin");
        var login = Posted(f, "/auth/launcher/userlogin");
        Assert.Equal(("tester", "secret"), (login.Form["user_name"], login.Form["pw"]));
        // The server refuses the login, so the notice shows the refusal reason and the simulator
        // page stays hidden.
        Assert.True(f.Until(() => Shown(s, "NOTICEALARM") && Notice(s) == "Receive Error : SUBSCRIBE_EXPIRE"));
        Assert.False(Shown(s, "SIMULATOR"));

        // Handing the handler a success reply carries the flow on as if the server had accepted.
        NetworkManager.Instance.ReceiveLogin(User, null);
        // The option-info request carries customer_id 7, the userIDX from the reply.
        Assert.Equal("7", Posted(f, "/auth/launcher/optioninfo").Form["customer_id"]);
        NetworkManager.Instance.ReceiveOptionInfo(Options, null);
        Assert.Equal(1, Town.OptionValue);
        Assert.False(Shown(s, "MAIN"));
        // The caption joins userID and preset_name from the reply.
        Assert.Equal("tester - Basic", s.Find("SIMULATOR/m_txUserID").GetComponent<Text>().text);
        Assert.Equal(LAUNCHER_STAGE.LOGIN_SUCCESS, Control("m_eStage"));
        Assert.Equal(CONTROL_RESULT.success, ((ControllBase)Control("m_Control")).ControlResult);
    }

    [Fact]
    public void ReturnInUIMainSendsNothingWhileAFieldIsEmpty()
    {
        using var f = new LauncherFixture();
        var s = Started(f);
        s.Find("MAIN/LoginPage/SignIn").GetComponent<DlgLogin>().enabled = false; // it answers Return too, unchecked
        s.Run("type MAIN/LoginPage/ID tester");
        // Return with the password still empty must post nothing. The engine then runs for 0.1 s,
        // so a stray post would have been recorded.
        s.Run("key Return");
        Engine.Run(0.1f);
        s.Run("type MAIN/LoginPage/PW secret");
        s.Run("key Return");
        Assert.Equal("secret", Posted(f, "/auth/launcher/userlogin").Form["pw"]);
        // Exactly one login post, the one with the password, shows that the first Return sent
        // none.
        Assert.True(NoMore(f, "/auth/launcher/userlogin", 1));
    }

    [Theory]
    [InlineData(WEB_LOGIC_ERROR_TYPE.WRONG_PW, CONTROL_RESULT.PW_error)]
    [InlineData(WEB_LOGIC_ERROR_TYPE.USER_NAME_NOT_EXIST, CONTROL_RESULT.ID_error)]
    public void WrongLoginRepliesReportIdOrPasswordErrorsToRemoteControl(WEB_LOGIC_ERROR_TYPE reply, CONTROL_RESULT result)
    {
        using var f = new LauncherFixture();
        Started(f);
        // as WebNetworkManager handles a reply's result
        Assert.True(WebMessageManager.instance.isLogicError(reply));
        Assert.Equal("Account Info Invalid.", WebMessageManager.instance.GetLogicErrorMsg(reply));
        // No reply has come, so the stage still waits for login, while the command and its result
        // are already on the control.
        Assert.Equal(LAUNCHER_STAGE.LOGIN_WAIT, Control("m_eStage"));
        var control = (ControllBase)Control("m_Control");
        Assert.Equal((LAUNCHER_COMMAND.LOGIN.ToString(), result), (control.m_CommandType, control.ControlResult));
    }

    [Fact]
    public void SignUpFiltersTheIdChecksTheFieldsAndPosts()
    {
        using var f = new LauncherFixture();
        var s = Started(f);
        s.Run("click MAIN/m_btnLoginSignUp");
        Engine.Run(0.1f); // DlgRegister starts filtering at its Start, the page's first frame
        s.Run("type MAIN/LoginPage/ID new user!-_1");
        // The space and the exclamation mark are dropped; letters, digits, the hyphen and the
        // underscore stay.
        Assert.Equal("newuser-_1", Field(s, "MAIN/LoginPage/ID"));
        s.Run("type MAIN/LoginPage/PW pw1");
        s.Run("click MAIN/LoginPage/SignUp/m_btnRegister");
        // Only the ID and the password are filled, so registering stops at this notice and posts
        // nothing, as the single signup post below confirms.
        Assert.Equal("Please check the required Input-fields.", Notice(s));
        s.Run("type MAIN/LoginPage/SignUp/m_inputCheckPassword pw1");
        s.Run("type MAIN/LoginPage/SignUp/m_inputAffiliation Lab");
        s.Run("type MAIN/LoginPage/SignUp/m_inputEmail n@lab.example");
        // Index 2 of the country list is posted as nation Korea.
        s.Run("choose MAIN/LoginPage/SignUp/m_dropCountry 2");
        s.Run("click MAIN/LoginPage/SignUp/m_btnRegister");
        var form = Posted(f, "/auth/launcher/signup").Form;
        Assert.Equal("newuser-_1|pw1|pw1|Korea|Lab|n@lab.example", string.Join("|", new[] { "user_name", "pw", "retyping_pw", "nation", "organization", "user_mail" }.Select(k => form[k])));
        Assert.True(NoMore(f, "/auth/launcher/signup", 1));
        s.Run("click MAIN/LoginPage/SignUp/m_btnSendMail");
        Assert.Equal("n@lab.example", Posted(f, "/auth/email/verify").Form["user_mail"]);

        // A success reply switches the page back to sign-in.
        NetworkManager.Instance.ReceiveSignup(Success, null);
        Assert.Equal("Sign up is complete.", Notice(s));
        Assert.True(Shown(s, "MAIN/LoginPage/SignIn"));
        Assert.False(Shown(s, "MAIN/LoginPage/SignUp"));
    }

    [Fact]
    public void ModifyShowsTheUserInfoPostsTheChangeAndRefreshes()
    {
        using var f = new LauncherFixture();
        var s = LoggedIn(f);
        s.Run("click SIMULATOR/m_BtnChangeUserInfo");
        Assert.True(Shown(s, "MODIFY"));
        // The note browser's collider is off while the Modify dialog is open, and on again once it
        // closes.
        Assert.False(BrowserCollider(s));
        var shown = new[] { "m_inputId", "m_inputEmail", "m_inputAffiliation", "m_inputSimCount", "m_inputLastConnectionTime", "m_inputTotalPlayTime", "m_inputExpirationDate" };
        // The values come from the login reply; the 90061 seconds of play time read 25:01:01.
        Assert.Equal("tester|t@lab.example|Lab|3|2024-01-02 03:04:05|25:01:01|2025-01-01 00:00:00", string.Join("|", shown.Select(n => Field(s, "MODIFY/" + n))));
        // Korea from the reply selects index 2, the same index the sign-up dropdown posts as
        // Korea.
        Assert.Equal(2, s.Find("MODIFY/m_dropCountry").GetComponent<Dropdown>().value);
        Assert.False(Shown(s, "MODIFY/m_goAdminAccount"));
        Assert.False(Shown(s, "MODIFY/m_goUsbSerialNumber")); // no dongle

        s.Run("type MODIFY/m_inputEmail new@lab.example");
        s.Run("click MODIFY/m_btnModify");
        var form = Posted(f, "/auth/modify/userinfo/v2").Form;
        Assert.Equal("7|Korea|Lab|new@lab.example", string.Join("|", new[] { "customer_id", "nation", "organization", "user_mail" }.Select(k => form[k])));

        NetworkManager.Instance.ReceiveModifyUserInfo(Success, null);
        // A modify success makes the launcher ask for the user info again.
        Assert.Equal("7", Posted(f, "/auth/getuserinfo").Form["customer_id"]);
        // The refreshed reply changes the mail and sets adminAccount to 1, which shows the admin
        // block.
        NetworkManager.Instance.ReceiveUserInfo(User.Replace("t@lab.example", "new@lab.example").Replace("\"adminAccount\":0", "\"adminAccount\":1"), null);
        Assert.Equal("new@lab.example", Field(s, "MODIFY/m_inputEmail"));
        Assert.True(Shown(s, "MODIFY/m_goAdminAccount"));

        // Escape closes the dialog within the next 0.1 s of engine time.
        s.Run("key Escape");
        Engine.Run(0.1f);
        Assert.False(Shown(s, "MODIFY"));
        Assert.True(BrowserCollider(s));
    }

    [Fact]
    public void ChangePasswordPostsOnlyEqualPasswords()
    {
        using var f = new LauncherFixture();
        var s = LoggedIn(f);
        MainUIManager.instance.UIOpen(UI_TYPE.CHANGEPASSWORD); // nothing in src opens it
        s.Run("type CHANGEPASSWORD/m_inputPassword new1");
        s.Run("type CHANGEPASSWORD/m_inputCheckPassword new2");
        // The two passwords differ, so this click posts nothing; the single post checked below
        // comes from the second click.
        s.Run("click CHANGEPASSWORD/m_btnChange");
        s.Run("type CHANGEPASSWORD/m_inputCheckPassword new1");
        s.Run("click CHANGEPASSWORD/m_btnChange");
        var form = Posted(f, "/auth/modifypassword").Form;
        Assert.Equal("7|new1|new1", string.Join("|", form["customer_id"], form["pw"], form["retyping_pw"]));
        Assert.True(NoMore(f, "/auth/modifypassword", 1));

        NetworkManager.Instance.ReceiveModifyUserPassword(Success, null);
        Assert.Equal("The password has been changed.", Notice(s));
        Assert.False(Shown(s, "CHANGEPASSWORD"));
    }

    [Fact]
    public void LogoutReturnsToLoginResetsOptionsAndReplacesTheAutoLogin()
    {
        using var f = new LauncherFixture();
        var s = LoggedIn(f);
        s.Run("click SIMULATOR/m_BtnLogout");
        var form = Posted(f, "/session/disconnect").Form;
        // The disconnect carries the customer id and the session key S1 from the login reply.
        Assert.Equal(("7", "S1"), (form["customer_id"], form["session_key"]));

        NetworkManager.Instance.ReceiveLogout(Success, null);
        Assert.False(Shown(s, "SIMULATOR"));
        Assert.True(Shown(s, "MAIN/LoginPage/SignIn"));
        // Logging out resets the option values, so Town goes back to 0.
        Assert.Equal(0, Town.OptionValue);
        // the saved login is random and disabled: enabled again, the next start posts it
        Started(f);
        Assert.True(NoMore(f, "/auth/launcher/userlogin", 1));
        LauncherManager.instance.EnableAutoLogin(true);
        Started(f);
        // After EnableAutoLogin(true), the next start posts the saved login, which is the second
        // login request in all.
        Assert.True(f.Until(() => Count(f, "/auth/launcher/userlogin") == 2));
        var saved = Posted(f, "/auth/launcher/userlogin").Form["user_name"];
        // The saved user name is 4 to 7 letters or digits, and it differs from the name just
        // logged in with.
        Assert.Matches("^[0-9A-Za-z]{4,7}$", saved);
        Assert.NotEqual("tester", saved);
    }
}
