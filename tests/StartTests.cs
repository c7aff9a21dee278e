// Start-up and the notice alarm / debug overlay through the player's scene.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using WebMsg;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpLoadsTheCachedOptionsAndShowsTheLoginPage()
    {
        // The fixture's option CSV gets one Map row and one EgoVehicle row appended, so each
        // category must hold exactly one entry, and the Map entry's option_name comes from the
        // second column.
        using var f = new LauncherFixture(LauncherFixture.OptionCsv + "10001001,Town,10001,1\n20001001,Sedan,20001,0\n");
        var scene = f.Start();
        Assert.True(f.Started());
        var options = LauncherManager.instance.m_userOptionListData.DicCategortyOption;
        Assert.Equal("Town", Assert.Single(options[OPTION_CATEGORY.Map].ListCategortyOption).option_name);
        Assert.Single(options[OPTION_CATEGORY.EgoVehicle].ListCategortyOption);
        Assert.Contains("[LoginPage/ID]", scene.Screen());
        Assert.False(scene.Dialog(UI_TYPE.SIMULATOR).gameObject.activeSelf);
    }

    [Fact]
    public void WithoutTheOptionListTheLauncherDownloadsItAndStarts()
    {
        // With options null no list is cached, so the launcher must fetch optionList.csv from the
        // web root; the cached optionList.byte is then compared with the served text.
        using var f = new LauncherFixture(options: null);
        WebRootData.Common(f.WebRoot, "9.9.9", WebRootData.OptionCsv);
        File.WriteAllText(Path.Combine(f.Data, "Version", "NotAutoPatch.txt"), "True");   // the user's setting: no launcher update
        f.Start();
        Assert.True(f.Started());
        Assert.Equal(WebRootData.OptionCsv, File.ReadAllText(Path.Combine(f.Data, "Version", "optionList.byte")));
        Assert.False(f.Logged("FileNotFoundException"));
    }

    [Fact]
    public void UpdateRunWhoseVersionFileFailsStartsOnTheCachedOptionList()
    {
        using var f = new LauncherFixture();   // the web root has no bucket: every download fails
        f.Start();
        // Setting VERSIONFILE_CHECK after Start runs the version-file step while every download
        // fails, and the launcher must still start on the cached list.
        LauncherManager.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.VERSIONFILE_CHECK;
        Assert.True(f.Started());
        Assert.Equal("Town", Assert.Single(LauncherManager.instance.m_userOptionListData.DicCategortyOption[OPTION_CATEGORY.Map].ListCategortyOption).option_name);
    }

    [Fact]
    public void WithoutNetworkInfoTheDefaultFileIsWritten()
    {
        using var f = new LauncherFixture(networkInfo: false);
        f.Start(); // the scene wakes up; no frame runs, so the state machine never starts
        Assert.False(WebNetworkManager.instance.m_loaclServer);
        // With networkInfo false Start writes this two-line default, Connect false plus the local
        // address, matching m_loaclServer being false.
        Assert.Equal("Connect>false\nip>http://127.0.0.1:8888/", File.ReadAllText(Path.Combine(f.Data, "networkInfo.txt")));
    }

    [Fact]
    public void NoticeAlarmFadesOutAndTheDebugOverlayShowsFpsAndMemory()
    {
        using var f = new LauncherFixture();
        var scene = f.Start();
        Assert.True(f.Started());
        MainUIManager.instance.NoticeAlarm("Hello");
        Assert.Contains("m_NoticeText: Hello", scene.Screen());
        // The alarm is still shown 2.9 s after NoticeAlarm and hidden by 3.1 s, so it closes
        // between those times.
        Engine.Run(2.9f);
        Assert.True(scene.Dialog(UI_TYPE.NOTICEALARM).gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(scene.Dialog(UI_TYPE.NOTICEALARM).gameObject.activeSelf);

        var overlay = LauncherManager.instance.m_goDebugConsole.GetComponent<DlgLauncherDebug>();
        overlay.gameObject.SetActive(true);
        // After five seconds of run time the FPS label must read 30 and the memory label a whole
        // number of megabytes.
        Engine.Run(5f);
        Assert.Equal("FPS  :  30", ((Text)SceneBuilder.Get(overlay, "txFPS")).text);
        Assert.Matches(@"^Memory Usage : \d+ MB$", ((Text)SceneBuilder.Get(overlay, "txtMemoryUsage")).text);
    }
}
