// J11 start and delete of a simulator version, J12 scenario runner, default scenarios, upload and MGEO,
// through the player's scene behind the licence check (user info and options set, SIMULATOR opened).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SimulatorStartTests
{
    const string Ver = "1.0.230101.1", Sim = "Simulator_" + Ver + "_Linux", Runner = "ScenarioRunner_" + Ver + "_Lin_x64";
    const string SimKey = "Asset/Simulator/Debug/" + Sim + ".zip", RunnerKey = "scenario_runner/develop/linux/" + Runner + ".zip";
    const string MgeoData = "mgeo_mscenario_editor/mgeo_viewer/mgeodata/Debug/" + Ver + "/";

    static LauncherFixture Fixture()
    {
        var f = new LauncherFixture(LauncherFixture.OptionCsv + "10001001,Town,10001,1\n10001002,City,10001,1\n");
        File.WriteAllText(Path.Combine(f.Data, "Version", "NotRunnerPatch.txt"), "False");   // as an online start writes it
        Directory.CreateDirectory(Path.Combine(f.Data, "Bundle", Ver));   // the platform bundle and this version's bundles
        File.WriteAllText(Path.Combine(f.Data, "Bundle", "linux"), "");
        File.WriteAllText(Path.Combine(f.Data, "Bundle", "linux.manifest"), "AssetBundleManifest:\nAssetBundleInfos:\n");
        foreach (var host in new[] { "bucket.example", "core.example" }) Directory.CreateDirectory(Path.Combine(f.WebRoot, host));
        return f;
    }

    static void Install(LauncherFixture f, string name, string script = "sleep 0.3")
    {
        string dir = Path.Combine(f.Data, "Project", "Simulator", name);
        foreach (var d in new[] { "Plugins", "Simulator_Data/a", "Simulator_Data/b", "Simulator_Data/c" }) Directory.CreateDirectory(Path.Combine(dir, d));
        File.WriteAllText(Path.Combine(dir, "SimulatorVersion.txt"), name);
        File.WriteAllText(Path.Combine(dir, "UnityPlayer.so"), "");
        File.WriteAllText(Path.Combine(dir, "Simulator.x86_64"), "#!/bin/sh\n" + script + "\n");
        if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(Path.Combine(dir, "Simulator.x86_64"), (UnixFileMode)0b111_101_101);
    }

    static string Put(LauncherFixture f, string host, string key, string text = "")
    {
        string file = Path.Combine(f.WebRoot, host, key);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        return file;
    }

    static void Zip(string file, string name, string text, bool exec = false)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.Delete(file);
        using var zip = ZipFile.Open(file, ZipArchiveMode.Create);
        var entry = zip.CreateEntry(name);
        entry.ExternalAttributes = (exec ? 0b111_101_101 : 0b110_100_100) << 16;
        using var w = new StreamWriter(entry.Open());
        w.Write(text);
    }

    /// <summary>Starts the scene and stands where a login leaves it: user info, options, SIMULATOR open.</summary>
    static UISimulator Behind(LauncherFixture f)
    {
        f.Start();
        Assert.True(f.Until(() => LauncherManager.instance.lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.LAUNCHER_START));
        bool listed = false;
        S3Loader.instance.GetObjects(() => listed = true);   // the release list an online start reads
        Assert.True(f.Until(() => listed));
        NetworkManager.Instance.userInfo = new UserInfo { userIDX = 7, userID = "tester", runner_key = "RK", maintenance_time = "2099-01-01 00:00:00" };
        LauncherManager.instance.SetOption(10001001, 1);   // Town on, City off
        MainUIManager.instance.UIClose(UI_TYPE.MAIN);
        MainUIManager.instance.UIOpen(UI_TYPE.SIMULATOR);
        return (UISimulator)f.Scene.Dialog(UI_TYPE.SIMULATOR);
    }

    static void Click(LauncherFixture f, string path) => EventSystem.Click(f.Scene.Find("SIMULATOR/" + path));
    const string InstalledItem = "m_trInstallReleaseVersionContent/m_OrigineVersionItem(Clone)/m_BtnVersion", ReleaseItem = "m_ReleaseItem/m_BtnVersion";

    // J11: an installed version without an S3 object starts locally and is deleted.
    [Fact]
    public void InstalledVersionStartsLocallyWithStateAndProfileThenDeleteSwitchesToInstall()
    {
        using var f = Fixture();
        Install(f, Sim);
        Put(f, "bucket.example", MgeoData + "Town.zip");
        var ui = Behind(f);
        using var remote = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        remote.Client.ReceiveTimeout = 5000;
        var control = SimulatorControlManager.instance;
        control.Release();
        control.m_UDPConfig.hostPort = LauncherFixture.FreePort();
        control.m_UDPConfig.destinationPort = ((IPEndPoint)remote.Client.LocalEndPoint).Port;
        control.Initialize();

        Click(f, InstalledItem);
        Assert.True(ui.m_BtnStart.gameObject.activeSelf);
        Assert.True(f.Until(() => S3Loader.instance.m_ListMgeoDataList.Count == 1));   // the MGEO data of the selected version
        Click(f, "m_BtnStart");
        Assert.True(ui.m_goRunning.activeSelf);
        IPEndPoint from = null;
        byte[] state = remote.Receive(ref from);
        Assert.Equal((short)LAUNCHER_COMMAND.SIMULATOR_EXE, BitConverter.ToInt16(state, 3));
        Assert.Equal((byte)CONTROL_RESULT.success, state[^1]);
        string profile = File.ReadAllText(Path.Combine(f.Data, "Version", "AccountInfo.byte"));
        Assert.Contains("\"userID\":\"tester\"", profile);
        Assert.Contains("\"option_name\":\"Town\"", profile);

        Assert.True(f.Until(() => LauncherManager.instance.SimulatorStartCheck()));
        using (new UdpClient(new IPEndPoint(IPAddress.Loopback, control.m_UDPConfig.hostPort))) { }   // released while it runs
        Assert.True(f.Until(() => !ui.m_goRunning.activeSelf));
        Assert.False(LauncherManager.instance.SimulatorStartCheck());
        Assert.Equal((byte)LAUNCHER_STATUS2.SIMULATORQUITSUCCES, remote.Receive(ref from)[2]);   // reopened after the exit

        Click(f, "m_BtnDelete");
        Assert.False(Directory.Exists(Path.Combine(f.Data, "Project", "Simulator", Sim)));
        Assert.False(Directory.Exists(Path.Combine(f.Data, "Bundle", Ver)));
        Assert.True(ui.m_BtnInstall.gameObject.activeSelf);
        Assert.False(ui.m_BtnStart.gameObject.activeSelf);
        Assert.False(ui.m_BtnDelete.gameObject.activeSelf);
    }

    // J11: a version with an S3 object asks the licence server (refused); its success reply starts it.
    [Fact]
    public void S3VersionStartAsksTheLicenceServerAndTheSuccessReplyStartsIt()
    {
        using var f = Fixture();
        Install(f, Sim);
        Put(f, "bucket.example", SimKey);
        var ui = Behind(f);
        Click(f, ReleaseItem);
        Click(f, "m_BtnStart");   // bundle check, then the start request
        Assert.True(f.Until(() => f.Server.Requests.Any(r => r.Path.EndsWith("auth/launcher/execute"))));
        var request = f.Server.Requests.Last(r => r.Path.EndsWith("auth/launcher/execute"));
        Assert.Equal(Sim, request.Form["simulator_version_info"]);
        Assert.Equal("7", request.Form["customer_id"]);
        Assert.True(f.Until(() => f.Scene.Screen().Contains("SUBSCRIBE_EXPIRE")));
        Assert.False(LauncherManager.instance.SimulatorStartCheck());

        LauncherManager.instance.SimulatorStart(Sim);   // what the success reply calls
        Assert.True(f.Until(() => LauncherManager.instance.SimulatorStartCheck()));
        Assert.True(f.Until(() => !ui.m_goRunning.activeSelf));
    }

    [Fact]
    public void OldVersionCleanUpRemovesInstalledVersionsTheS3ListNoLongerHolds()
    {
        using var f = Fixture();
        Install(f, Sim);
        Install(f, "Simulator_1.0.220101.1_Linux");
        Put(f, "bucket.example", SimKey);
        Behind(f);
        LauncherManager.instance.DeleteSimulatorOldVersion();
        Assert.Equal(new[] { Sim }, Directory.GetDirectories(Path.Combine(f.Data, "Project", "Simulator")).Select(Path.GetFileName));
    }

    // J12: the server's runner version picks the S3 runner; download dialog, unzip, start with key and user index.
    [Fact]
    public void ScenarioRunnerOfTheServersVersionInstallsThroughTheDialogAndStartsWithKeyAndUser()
    {
        using var f = Fixture();
        Zip(Path.Combine(f.WebRoot, "core.example", RunnerKey), Runner + "/program/Scenario Runner",
            "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.tmp\" && mv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n", true);
        var ui = Behind(f);
        Assert.True(f.Until(() => S3Loader.instance.m_ListScenarioRunner.Count == 1));
        Assert.False(ui.m_BtnScenarioRunnerInstall.gameObject.activeSelf);

        S3Loader.instance.FindVersion(new() { Runner + ".zip" });   // what the runner-version reply does
        MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorInvokeParam("CheckScenarioRunner"));
        Assert.Equal(RunnerKey, Assert.Single(S3Loader.instance.m_CheckVersionScenarioRunner).Key);
        Assert.True(ui.m_BtnScenarioRunnerInstall.gameObject.activeSelf);

        Click(f, "m_BtnScenarioRunnerInstall");
        Assert.True(f.Scene.Dialog(UI_TYPE.ASSETBUNDLEDOWN).gameObject.activeSelf);
        Assert.True(f.Until(() => !f.Scene.Dialog(UI_TYPE.ASSETBUNDLEDOWN).gameObject.activeSelf));
        Assert.True(ui.m_BtnScenarioRunnerStart.gameObject.activeSelf);
        Assert.False(ui.m_BtnScenarioRunnerInstall.gameObject.activeSelf);

        Click(f, "m_BtnScenarioRunnerStart");
        string args = Path.Combine(f.Data, "ScenarioRunner", Runner, "program", "args.txt");
        Assert.True(f.Until(() => File.Exists(args)));
        Assert.Equal("RK 7", File.ReadAllText(args).Trim());
    }

    // J12: installing saves the default scenarios of enabled maps; the upload button puts the saved files into the bucket.
    [Fact]
    public void InstallSavesDefaultScenariosOfEnabledMapsAndUploadPutsThemIntoTheBucket()
    {
        using var f = Fixture();
        Zip(Path.Combine(f.WebRoot, "bucket.example", SimKey), Sim + "/SimulatorVersion.txt", Ver);
        Put(f, "bucket.example", "SOLVOTIXDefault/Town/a.json", "town");
        Put(f, "bucket.example", "SOLVOTIXDefault/City/b.json", "city");
        var ui = Behind(f);
        Click(f, ReleaseItem);
        Click(f, "m_BtnInstall");
        string saved = Path.Combine(f.Data, "SaveFile", "Scenario", "SOLVOTIXDefault");
        Assert.True(f.Until(() => File.Exists(Path.Combine(f.Data, "Project", "Simulator", Sim, "SimulatorVersion.txt"))));
        Assert.True(f.Until(() => File.Exists(Path.Combine(saved, "Town", "a.json"))));
        Assert.Equal("town", File.ReadAllText(Path.Combine(saved, "Town", "a.json")));
        Assert.False(Directory.Exists(Path.Combine(saved, "City")));

        File.WriteAllText(Path.Combine(saved, "Town", "a.json"), "edited");
        Directory.CreateDirectory(Path.Combine(saved, "Town", "Sub"));
        File.WriteAllText(Path.Combine(saved, "Town", "Sub", "c.json"), "sub");
        Assert.False(ui.m_BtnScenarioUpload.gameObject.activeSelf);
        ui.m_BtnScenarioUpload.gameObject.SetActive(true);
        Click(f, "m_BtnScenarioUpload");
        string bucket = Path.Combine(f.WebRoot, "bucket.example", "SOLVOTIXDefault", "Town");
        Assert.True(f.Until(() => File.Exists(Path.Combine(bucket, "Sub", "c.json")) && File.ReadAllText(Path.Combine(bucket, "a.json")) == "edited"));
    }

    // J12: the ScenarioRunner tab downloads and unzips the MGEO viewer; co_MgeoDatadown fetches enabled maps' MGEO data.
    [Fact]
    public void MgeoViewerInstallsInTheScenarioRunnerTabAndMgeoDataOfEnabledMapsUnzipsAfterItsDownload()
    {
        using var f = Fixture();
        Put(f, "core.example", RunnerKey);
        Zip(Path.Combine(f.WebRoot, "simulator-bucket.example", RunnerKey), "viewer/MgeoViewer.x86_64", "viewer");
        foreach (var map in new[] { "Town", "City" }) Zip(Path.Combine(f.WebRoot, "bucket.example", MgeoData + map + ".zip"), map + "/map.json", map);
        var ui = Behind(f);
        Assert.True(f.Until(() => S3Loader.instance.m_ListScenarioRunner.Count == 1));
        S3Loader.instance.FindVersion(new() { Runner + ".zip" });
        SceneBuilder.Set(ui, "CurrLAUNCHER_TAP", LAUNCHER_TAP.ScenarioRunner);   // no control of the scene switches the tab
        MainUIManager.instance.UiRefresh(UI_TYPE.SIMULATOR);

        Click(f, ReleaseItem);
        Click(f, "m_BtnInstall");
        Assert.True(f.Until(() => ui.m_BtnStart.gameObject.activeSelf));
        Assert.Equal("viewer", File.ReadAllText(Path.Combine(f.Data, "MgeoViewer", Ver, "viewer", "MgeoViewer.x86_64")));
        Assert.False(ui.m_BtnInstall.gameObject.activeSelf);

        Assert.True(f.Until(() => S3Loader.instance.m_ListMgeoDataList.Count == 2));
        LauncherManager.instance.co_MgeoDatadown(Ver);
        string dir = Path.Combine(f.Data, "MgeoViewer", "MgeoData", Ver);
        Assert.True(f.Until(() => File.Exists(Path.Combine(dir, "Town", "map.json"))));
        Assert.False(File.Exists(Path.Combine(dir, "City.zip")));
        Assert.False(f.Logged("FileNotFoundException"));
    }
}
