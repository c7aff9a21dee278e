// Start and delete of a simulator version, the scenario runner, default scenarios, upload and MGEO,
// through the player's scene behind the licence check (user info and options set, SIMULATOR opened).
using System;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using Xunit;

public class SimulatorStartTests
{
    const string Ver = "1.0.230101.1", Sim = "Simulator_" + Ver + "_Linux", Runner = "ScenarioRunner_" + Ver + "_Lin_x64";
    const string RunnerKey = "scenario_runner/develop/linux/" + Runner + ".zip", Core = "core.example";
    const string MgeoData = "mgeo_mscenario_editor/mgeo_viewer/mgeodata/Debug/" + Ver + "/";
    const string RunnerReply = "{\"result\":1,\"data\":{\"runner_version\":[\"" + Runner + ".zip\"]}}";

    static LauncherFixture Fixture()
    {
        var f = new LauncherFixture(WebRootData.OptionCsv);
        File.WriteAllText(Path.Combine(f.Data, "Version", "NotRunnerPatch.txt"), "False");   // as an online start writes it
        Directory.CreateDirectory(Path.Combine(f.Data, "Bundle", Ver));   // the platform bundle and this version's bundles
        File.WriteAllText(Path.Combine(f.Data, "Bundle", "linux"), "");
        File.WriteAllText(Path.Combine(f.Data, "Bundle", "linux.manifest"), "AssetBundleManifest:\nAssetBundleInfos:\n");
        foreach (var host in new[] { WebRootData.Bucket, Core }) Directory.CreateDirectory(Path.Combine(f.WebRoot, host));
        return f;
    }

    static void Release(LauncherFixture f) => WebRootData.Release(f.WebRoot, Ver, new DateTime(2023, 1, 2));

    /// <summary>Starts the scene and, after the release list an online start reads, stands where a login leaves it.</summary>
    static UISimulator Behind(LauncherFixture f)
    {
        f.Start();
        Assert.True(f.Started());
        bool listed = false;
        S3Loader.instance.GetObjects(() => listed = true);
        Assert.True(f.Until(() => listed));
        WebRootData.OpenSimulator("2099-01-01 00:00:00", WebRootData.Town);   // Town on, City off
        return (UISimulator)f.Scene.Dialog(UI_TYPE.SIMULATOR);
    }

    // Each selection lists the MGEO data again while earlier listings may still answer: count distinct keys.
    static int MgeoDataListed() => S3Loader.instance.m_ListMgeoDataList.Select(o => o.Key).Distinct().Count();

    static void Click(LauncherFixture f, string path) => EventSystem.Click(f.Scene.Find("SIMULATOR/" + path));
    const string InstalledItem = "m_trInstallReleaseVersionContent/m_OrigineVersionItem(Clone)/m_BtnVersion", ReleaseItem = "m_ReleaseItem/m_BtnVersion";

    // An installed version without an S3 object starts locally and is deleted. Its state over UDP: RemoteControlTests.
    [Fact]
    public void InstalledVersionStartsLocallyWithRunningStateAndProfileThenDeleteSwitchesToInstall()
    {
        using var f = Fixture();
        WebRootData.Install(f.Data, Ver);
        WebRootData.Put(f.WebRoot, MgeoData + "Town.zip", "");
        var ui = Behind(f);
        Click(f, InstalledItem);
        Assert.True(ui.m_BtnStart.gameObject.activeSelf);
        Assert.True(f.Until(() => MgeoDataListed() == 1));   // the MGEO data of the selected version
        Click(f, "m_BtnStart");
        Assert.True(ui.m_goRunning.activeSelf);
        Assert.True(f.Until(() => LauncherManager.instance.SimulatorStartCheck()));
        string profile = File.ReadAllText(Path.Combine(f.Data, "Version", "AccountInfo.byte"));
        Assert.Contains("\"userID\":\"tester\"", profile);
        Assert.Contains("\"option_name\":\"Town\"", profile);
        Assert.DoesNotContain("OptionValue", profile);   // JsonUtility writes fields, not properties
        Assert.True(f.Until(() => !ui.m_goRunning.activeSelf));
        Assert.False(LauncherManager.instance.SimulatorStartCheck());

        Click(f, "m_BtnDelete");
        Assert.False(Directory.Exists(Path.Combine(f.Data, "Project", "Simulator", Sim)));
        Assert.False(Directory.Exists(Path.Combine(f.Data, "Bundle", Ver)));
        Assert.True(ui.m_BtnInstall.gameObject.activeSelf);
        Assert.False(ui.m_BtnStart.gameObject.activeSelf);
        Assert.False(ui.m_BtnDelete.gameObject.activeSelf);
    }

    // A version with an S3 object asks the licence server (refused); its success reply starts it.
    [Fact]
    public void S3VersionStartAsksTheLicenceServerAndTheSuccessReplyStartsIt()
    {
        using var f = Fixture();
        WebRootData.Install(f.Data, Ver);
        Release(f);
        var ui = Behind(f);
        Click(f, ReleaseItem);
        Click(f, "m_BtnStart");   // bundle check, then the start request
        Assert.True(f.Until(() => f.Server.Requests.Any(r => r.Path.EndsWith("auth/launcher/execute"))));
        var request = f.Server.Requests.Last(r => r.Path.EndsWith("auth/launcher/execute"));
        Assert.Equal(Sim, request.Form["simulator_version_info"]);
        Assert.Equal("7", request.Form["customer_id"]);
        Assert.True(f.Until(() => f.Scene.Screen().Contains("SUBSCRIBE_EXPIRE")));
        Assert.False(LauncherManager.instance.SimulatorStartCheck());

        NetworkManager.Instance.ReceiveSimulatorStart("{\"result\":1}", null);
        Assert.True(f.Until(() => LauncherManager.instance.SimulatorStartCheck()));
        Assert.True(f.Until(() => !ui.m_goRunning.activeSelf));
    }

    [Fact]
    public void OldVersionCleanUpRemovesInstalledVersionsTheS3ListNoLongerHolds()
    {
        using var f = Fixture();
        WebRootData.Install(f.Data, Ver);
        WebRootData.Install(f.Data, "1.0.220101.1");
        Release(f);
        Behind(f);
        LauncherManager.instance.DeleteSimulatorOldVersion();
        Assert.Equal(new[] { Sim }, Directory.GetDirectories(Path.Combine(f.Data, "Project", "Simulator")).Select(Path.GetFileName));
    }

    // The server's runner version picks the S3 runner; download dialog, unzip, start with key and user index.
    [Fact]
    public void ScenarioRunnerOfTheServersVersionInstallsThroughTheDialogAndStartsWithKeyAndUser()
    {
        using var f = Fixture();
        WebRootData.Put(f.WebRoot, RunnerKey, WebRootData.Zip((Runner + "/program/Scenario Runner",
            "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.tmp\" && mv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n")), Core);
        var ui = Behind(f);
        Assert.True(f.Until(() => S3Loader.instance.m_ListScenarioRunner.Count > 0));
        Assert.False(ui.m_BtnScenarioRunnerInstall.gameObject.activeSelf);

        NetworkManager.Instance.ReceiveScenarioRunnerVersion(RunnerReply, null);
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

    // Installing saves the default scenarios of enabled maps; the upload button puts the saved files into the bucket.
    [Fact]
    public void InstallSavesDefaultScenariosOfEnabledMapsAndUploadPutsThemIntoTheBucket()
    {
        using var f = Fixture();
        Release(f);
        WebRootData.Put(f.WebRoot, "SOLVOTIXDefault/Town/a.json", "town");
        WebRootData.Put(f.WebRoot, "SOLVOTIXDefault/City/b.json", "city");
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
        string bucket = Path.Combine(f.WebRoot, WebRootData.Bucket, "SOLVOTIXDefault", "Town");
        Assert.True(f.Until(() => File.Exists(Path.Combine(bucket, "Sub", "c.json")) && Read(Path.Combine(bucket, "a.json")) == "edited"));
    }

    // InstallProject unzips the version it is given, downloaded or not.
    [Fact]
    public void InstallUnzipsTheGivenVersionsZip()
    {
        using var f = Fixture();
        Behind(f);
        Directory.CreateDirectory(Path.Combine(f.Data, "Project"));
        File.WriteAllBytes(Path.Combine(f.Data, "Project", Sim + ".zip"), WebRootData.SimulatorZip(Ver));
        bool done = false;
        LauncherManager.instance.InstallProject(new Amazon.S3.Model.S3Object { Key = "Asset/Simulator/Debug/" + Sim + ".zip" }, () => done = true, null);
        Assert.True(f.Until(() => done));
        Assert.True(LauncherManager.instance.SimulatorInstallCheck(Ver));
    }

    // The stand-in bucket holds a file open while a put writes it.
    static string Read(string path) { try { return File.ReadAllText(path); } catch (IOException) { return null; } }

    // The ScenarioRunner tab downloads and unzips the MGEO viewer; co_MgeoDatadown fetches enabled maps' MGEO data.
    [Fact]
    public void MgeoViewerInstallsInTheScenarioRunnerTabAndMgeoDataOfEnabledMapsUnzipsAfterItsDownload()
    {
        using var f = Fixture();
        WebRootData.Put(f.WebRoot, RunnerKey, "", Core);
        WebRootData.Put(f.WebRoot, RunnerKey, WebRootData.Zip(("viewer/MgeoViewer.x86_64", "viewer")), "simulator-bucket.example");
        foreach (var map in new[] { "Town", "City" }) WebRootData.Put(f.WebRoot, MgeoData + map + ".zip", WebRootData.Zip((map + "/map.json", map)));
        var ui = Behind(f);
        Assert.True(f.Until(() => S3Loader.instance.m_ListScenarioRunner.Count > 0));
        NetworkManager.Instance.ReceiveScenarioRunnerVersion(RunnerReply, null);
        SceneBuilder.Set(ui, "CurrLAUNCHER_TAP", LAUNCHER_TAP.ScenarioRunner);   // no control of the scene switches the tab
        MainUIManager.instance.UiRefresh(UI_TYPE.SIMULATOR);

        Click(f, ReleaseItem);
        Click(f, "m_BtnInstall");
        Assert.True(f.Until(() => ui.m_BtnStart.gameObject.activeSelf));
        Assert.Equal("viewer", File.ReadAllText(Path.Combine(f.Data, "MgeoViewer", Ver, "viewer", "MgeoViewer.x86_64")));
        Assert.False(ui.m_BtnInstall.gameObject.activeSelf);

        Assert.True(f.Until(() => MgeoDataListed() == 2));
        LauncherManager.instance.co_MgeoDatadown(Ver);
        string dir = Path.Combine(f.Data, "MgeoViewer", "MgeoData", Ver);
        Assert.True(f.Until(() => File.Exists(Path.Combine(dir, "Town", "map.json"))));
        Assert.False(File.Exists(Path.Combine(dir, "City.zip")));
        Assert.False(f.Logged("FileNotFoundException"));
    }
}
