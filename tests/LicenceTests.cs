// Licence checks through the player's scene: the dongle, the local licence file and the warning
// all refuse here. What follows a dongle login begins behind the check.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LicenceTests
{
    /// <summary>
    /// Each test starts from a launcher whose state machine has reached LAUNCHER_START.
    /// </summary>
    static LauncherScene Started(LauncherFixture f)
    {
        var scene = f.Start();
        Assert.True(f.Started());
        return scene;
    }

    [Fact]
    public void DongleAndLocalLicenceRefuseAndTheLoginPageStays()
    {
        using var f = new LauncherFixture();
        var scene = Started(f);
        var launcher = LauncherManager.instance;
        // Both checks keep running on their own and only count failures; the wait ends after two
        // local-server failures and one dongle failure.
        Assert.True(f.Until(() => launcher.m_localServer?.m_falseCount >= 2 && launcher.m_keylokDriverWrapper.GetFalseCount() > 0));
        // A failed dongle read leaves the licence info's user name as No License.
        Assert.Equal("No License", launcher.m_keylokDriverWrapper.LcsInfo.UserName);
        Assert.False(launcher.GetKeylokCheck());
        Assert.False(launcher.GetLocalServerCheck());
        Assert.Equal(LOGIN_STATETYPE.LOGIN_IDCHECK, launcher.LOGIN_STATE);
        // The USB page stays hidden and the screen shows the ID login page, so refused licences
        // keep the user at login.
        Assert.False(((GameObject)SceneBuilder.Get(scene.Dialog(UI_TYPE.MAIN), "m_goUSBPage")).activeSelf);
        Assert.Contains("[LoginPage/ID]", scene.Screen());
    }

    [Fact]
    public void LicenceFileThatDoesNotDecryptIsRefusedAndCounted()
    {
        using var f = new LauncherFixture();
        var folder = "/dev/shm/locallicense-win"; // a drive root the scan reaches
        Directory.CreateDirectory(folder);
        try
        {
            // A file under that name whose contents do not decrypt counts one failure, logs an
            // error, and leaves Read returning null.
            File.WriteAllText(Path.Combine(folder, "welledor.dbdptmql"), "not a licence");
            var server = new LocalServer();
            server.CheckLocalServer_StandaloneMode(false);
            Assert.False(server.m_CheckLocalServer);
            Assert.Equal(1, server.m_falseCount);
            Assert.True(f.Logged("LocalServerInfo Error"));
            Assert.Null(server.Read());
        }
        // Only the file goes: the check threads of earlier scenes still scan the folder, and a folder
        // removed under their scan would throw on their thread.
        finally { File.Delete(Path.Combine(folder, "welledor.dbdptmql")); }
    }

    [Fact]
    public void LocalLicenceWarningCountsDownInUnscaledTimeAndLogsOut()
    {
        using var f = new LauncherFixture();
        var scene = Started(f);
        var launcher = LauncherManager.instance;
        NetworkManager.Instance.userInfo = new UserInfo { userIDX = 7, userID = "tester" };
        launcher.LOGIN_STATE = LOGIN_STATETYPE.LOGIN_LOCALSERVER;
        Assert.True(f.Until(() => launcher.m_localServer != null));
        // Thirty-one failed checks push the count past the point that opens the warning, which
        // shows on the next frame.
        for (int i = 0; i < 31; i++) launcher.m_localServer.CheckLocalServer_StandaloneMode(false);
        Engine.Tick(1f / 30);
        var warning = (DlgWarningKeyLock)scene.Dialog(UI_TYPE.WARNINGKEYLOK);
        Assert.True(warning.gameObject.activeSelf);
        Assert.Contains("License Not Detected", scene.Screen());
        // The warning stops scaled time, so Time.time stays still while 5.5 s of frames run.
        Assert.Equal(0f, Time.timeScale);
        float scaled = Time.time;
        Engine.Run(5.5f);
        Assert.Equal(scaled, Time.time);
        // The countdown falls with unscaled time, to about 9.5, and the screen shows whole
        // seconds, 9.
        Assert.InRange(warning.RemainTime, 9.3f, 9.7f);
        Assert.Contains("Logout simulation in 9 seconds", scene.Screen());
        // When the countdown expires, the launcher logs out through /session/disconnect and sends
        // the user index 7 as customer_id.
        Assert.True(f.Until(() => f.Server.Requests.Any(r => r.Path == "/session/disconnect" && r.Form["customer_id"] == "7")));
        Assert.False(f.Until(() => f.Server.Requests.Count(r => r.Path == "/session/disconnect") > 1, 1f));   // asked once, though refused
    }

    [Fact]
    public void UsbLoginReadsTheSavedAccountFileAndOpensTheSimulator()
    {
        using var f = new LauncherFixture();
        var scene = Started(f);
        var launcher = LauncherManager.instance;
        // Without a saved account file, the USB read only shows the hint and no simulator dialog.
        launcher.KeylokUsbDataRead();
        Assert.Contains("After initial login, you need a simulator and data to run.", scene.Screen());
        Assert.False(scene.Dialog(UI_TYPE.SIMULATOR).gameObject.activeSelf);

        // Behind the check: a logged-in user with an option starts a simulator, which saves the profile; then logs out.
        WebRootData.OpenSimulator("2024-01-01 00:00:00", WebRootData.Town);
        // SaveProfile is private, so it is called by reflection with a simulator name; it writes
        // V2AccountInfo.byte into Data/Version.
        typeof(LauncherManager).GetMethod("SaveProfile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(launcher, new object[] { "Simulator_1.4.0_Linux" });
        Assert.True(File.Exists(Path.Combine(f.Data, "Version", "V2AccountInfo.byte")));
        launcher.LogoutSuccess();
        NetworkManager.Instance.userInfo = null;

        launcher.KeylokUsbDataRead();
        // The second USB read restores the user from that file and opens the simulator dialog in
        // place of the main one.
        Assert.Equal("tester", NetworkManager.Instance.userInfo.userID);
        Assert.Equal(1, Assert.Single(launcher.m_userOptionListData.DicCategortyOption[OPTION_CATEGORY.Map].ListCategortyOption).OptionValue);   // not appended again
        Assert.True(scene.Dialog(UI_TYPE.SIMULATOR).gameObject.activeSelf);
        Assert.False(scene.Dialog(UI_TYPE.MAIN).gameObject.activeSelf);
    }
}
