// Simulator screen, install and the update run through the player's scene, on a web root made
// by WebRootData. The screen is reached behind the licence check (WebRootData.OpenSimulator).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SimulatorTests
{
    /// <summary>
    /// Maintenance is the maintenance_time handed to OpenSimulator: after a refresh Newest is
    /// offered as the release, and Later, whose release date lies past it, is not shown at all.
    /// </summary>
    const string Maintenance = "2024-01-01 00:00:00";
    const string Old = "1.0.221201.0", Installed = "1.1.230101.1", Newest = "1.2.230601.2", Later = "1.3.250101.3";

    /// <summary>
    /// Publishes four releases to the web root but installs only Installed, so before any refresh
    /// the screen lists Installed alone.
    /// </summary>
    static LauncherScene Start(LauncherFixture f)
    {
        WebRootData.Release(f.WebRoot, Old, new DateTime(2022, 12, 2));
        WebRootData.Release(f.WebRoot, Installed, new DateTime(2023, 1, 2));
        WebRootData.Release(f.WebRoot, Newest, new DateTime(2023, 6, 2));
        WebRootData.Release(f.WebRoot, Later, new DateTime(2025, 1, 2));
        WebRootData.Install(f.Data, Installed);
        var scene = f.Start();
        Assert.True(f.Started());
        return scene;
    }

    // The refresh lists S3 again, then asks the licence server for the preset, which it refuses; the test
    // does what the success reply does: refresh the screen.
    static void Refresh(LauncherFixture f, LauncherScene scene)
    {
        scene.Run("click SIMULATOR/m_BtnRefresh");
        // The wait ends on the preset request, whatever the licence server then answers.
        Assert.True(f.Until(() => f.Server.Requests.Any(r => r.Path.EndsWith("simulatorversioninfo"))));
        MainUIManager.instance.UiRefresh(UI_TYPE.SIMULATOR);
    }

    static void Click<T>(UISimulator ui, string title) where T : Component
    {
        // Matches on the visible title text, not the object name; First throws when no item has
        // that title, which fails the test.
        var item = ui.GetComponentsInChildren<T>().First(x => ((Text)SceneBuilder.Get(x, "m_txTitle")).text == title);
        EventSystem.Click(item.transform.Find("m_ToggleSelect").gameObject);
    }

    static bool Shown(Component c) => c.gameObject.activeSelf;

    [Fact]
    public void SimulatorScreenListsReleasesAndInstalledVersionsAndSelectsOne()
    {
        using var f = new LauncherFixture(WebRootData.OptionCsv);
        var scene = Start(f);
        var ui = (UISimulator)scene.Dialog(UI_TYPE.SIMULATOR);
        // The notice URL is set before OpenSimulator, and the assertion below expects the embedded
        // browser to hold it once the screen opens.
        SceneBuilder.Set(ui.m_noticePage, "m_strUrl", "https://help.example/notice");
        WebRootData.OpenSimulator(Maintenance, WebRootData.Town, WebRootData.Sedan);
        Engine.Run(0.2f);
        Assert.Equal("tester", ui.m_txUserID.text);
        Assert.Equal("https://help.example/notice", ((ZenFulcrum.EmbeddedBrowser.Browser)SceneBuilder.Get(ui.m_noticePage, "m_browser")).Url);
        // Before a refresh only the installed version is listed, shown as "23.1.1" for Installed,
        // and no release item exists yet.
        Assert.Contains("m_trInstallReleaseVersionContent/m_OrigineVersionItem(Clone)/m_BtnVersion \"23.1.1\"", scene.Screen());
        Assert.DoesNotContain("m_ReleaseItem", scene.Screen());

        Refresh(f, scene);
        var screen = scene.Screen();
        Assert.Contains("( ) m_ReleaseItem/m_BtnVersion \"23.2.2\"", screen);   // newest before maintenance_time
        Assert.Contains("m_trOldReleaseVersionContent/m_OrigineVersionItem(Clone)/m_BtnVersion \"22.0.0\"", screen);
        Assert.DoesNotContain("25.3.3", screen);

        // Choosing the release offers only Install; choosing the installed version swaps in Start
        // and Delete.
        scene.Run("click SIMULATOR/m_ReleaseItem/m_BtnVersion");
        Assert.True(Shown(ui.m_BtnInstall) && !Shown(ui.m_BtnStart) && !Shown(ui.m_BtnDelete));
        scene.Run("click SIMULATOR/m_trInstallReleaseVersionContent/m_OrigineVersionItem(Clone)/m_BtnVersion");
        Assert.True(!Shown(ui.m_BtnInstall) && Shown(ui.m_BtnStart) && Shown(ui.m_BtnDelete));

        // m_BtnExpande switches to the Reduction view at width 640 and m_BtnReduction back to
        // Expansion at 1280, each showing its matching info object.
        scene.Run("click SIMULATOR/m_BtnExpande");
        Assert.True(MainUIManager.instance.uI_VIEW == UI_VIEW.Reduction && Screen.width == 640 && ui.m_goReductionInfo.activeSelf && !ui.m_goExpanstionInfo.activeSelf);
        scene.Run("click SIMULATOR/m_BtnReduction");
        Assert.True(MainUIManager.instance.uI_VIEW == UI_VIEW.Expansion && Screen.width == 1280 && ui.m_goExpanstionInfo.activeSelf);
    }

    [Fact]
    public void PackageListShowsCategoriesAndTheirShownOptions()
    {
        using var f = new LauncherFixture(WebRootData.OptionCsv);
        var scene = Start(f);
        WebRootData.OpenSimulator(Maintenance, WebRootData.Town, WebRootData.Sedan);
        var ui = (UISimulator)scene.Dialog(UI_TYPE.SIMULATOR);
        scene.Run("click SIMULATOR/m_togglePackgeList");
        // Titles joins the m_txTitle texts of all T children in hierarchy order, so the
        // comparisons below also check that order.
        string Titles<T>() where T : Component => string.Join(",", ui.GetComponentsInChildren<T>().Select(x => ((Text)SceneBuilder.Get(x, "m_txTitle")).text));
        Assert.Equal("Map,EgoVehicle", Titles<PackageList>());
        Assert.Equal("Town,City", Titles<PackageItem>());   // Hidden (default 3) left out
        Click<PackageList>(ui, "EgoVehicle");
        Assert.Equal("Sedan", Titles<PackageItem>());       // Truck (default 2, off) left out
    }

    [Fact]
    public void RememberedVersionIsSelectedAgainAmongInstalledOnes()
    {
        using var f = new LauncherFixture(WebRootData.OptionCsv);
        WebRootData.Install(f.Data, "1.0.200101.9");
        WebRootData.Install(f.Data, "1.0.190101.8");
        WebRootData.Install(f.Data, "1.4.0");   // no date part
        // Three versions are installed, and PlayerPrefs.json names one of them as the remembered
        // STARTVERSION.
        File.WriteAllText(Path.Combine(f.Data, "PlayerPrefs.json"), "{\"STARTVERSION\":\"" + WebRootData.SimulatorName("1.0.200101.9") + "\"}");   // an earlier run's
        var scene = Start(f);
        WebRootData.OpenSimulator(Maintenance);
        // Exactly one version line carries the "(x)" mark, and its label, the text between the
        // first pair of quotes, belongs to the remembered version.
        Assert.Equal(new[] { "20.0.9" }, scene.Screen().Split('\n').Where(l => l.Contains("(x)") && l.Contains("m_BtnVersion")).Select(l => l.Split('"')[1]));
        var selected = (UISimulator.SimulatorParam)SceneBuilder.Get(scene.Dialog(UI_TYPE.SIMULATOR), "m_SelectParam");
        Assert.Equal("1.0.200101.9", selected.strVersion);
        // A version without a date part is still listed.
        Assert.Contains("m_BtnVersion \"4.0\"", scene.Screen());
    }

    [Fact]
    public void InstallDownloadsClientDataAndBundlesThenUnzipsTheSimulator()
    {
        using var f = new LauncherFixture(WebRootData.OptionCsv);
        WebRootData.Bundles(f.WebRoot, Newest);
        string bundles = Path.Combine(f.Data, "Bundle", Newest) + "/";
        Directory.CreateDirectory(bundles);
        // A City bundle is placed beforehand although City is off in this option set; the file
        // listing after install no longer holds it.
        File.WriteAllText(bundles + "city.scene", "held from an earlier install, City is off now");
        var scene = Start(f);
        WebRootData.OpenSimulator(Maintenance, WebRootData.Town, WebRootData.Sedan);
        var ui = (UISimulator)scene.Dialog(UI_TYPE.SIMULATOR);
        var download = (UIAssetBundleDownload)scene.Dialog(UI_TYPE.ASSETBUNDLEDOWN);
        Refresh(f, scene);
        scene.Run("click SIMULATOR/m_ReleaseItem/m_BtnVersion");
        scene.Run("click SIMULATOR/m_BtnInstall");

        // The download dialog shows first; Start appears once installation has finished, and by
        // then the dialog is hidden.
        Assert.True(f.Until(() => download.gameObject.activeSelf));
        Assert.Equal("0 / 5", download.m_txCount.text);   // linux, linux.manifest, town.scene, sedan.vehicle, truck.vehicle
        Assert.Equal("[Downloading].", download.m_txFileName.text);
        Assert.True(f.Until(() => Shown(ui.m_BtnStart)));
        Assert.False(download.gameObject.activeSelf);
        Assert.True(Shown(ui.m_BtnDelete) && !Shown(ui.m_BtnInstall));

        var map = LauncherManager.instance.m_dicResourceData[OPTION_CATEGORY.Map];
        Assert.Equal("https://help.example/Town", map.Single(d => d.ID == 10001001).DescriptionURL);
        // Ordinal sorting keeps the comparison independent of the file system's order;
        // assetversion was not among the files placed beforehand.
        Assert.Equal(new[] { "assetversion", "linux", "linux.manifest", "sedan.vehicle", "town.scene" },
            Directory.GetFiles(bundles).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        // assetversion records each bundle by its bucket key, built from the Debug folder, the
        // version and the platform folder.
        Assert.Contains("\"Version\":\"Asset/Bundle/Debug/" + Newest + "/linux/town.scene\"", File.ReadAllText(bundles + "assetversion"));
        Assert.True(File.Exists(Path.Combine(f.Data, "Project", "Simulator", WebRootData.SimulatorName(Newest), "Simulator.x86_64")));
        Assert.True(LauncherManager.instance.SimulatorInstallCheck(Newest));
        Assert.Contains(WebRootData.SimulatorName(Newest), File.ReadAllText(Path.Combine(f.Data, "PlayerPrefs.json")));   // remembered for the next run

        // With the client data loaded, a package item shows its description in the browser.
        scene.Run("click SIMULATOR/m_togglePackgeList");
        Click<PackageItem>(ui, "Town");
        // The description URL from the downloaded client data reaches the browser, which writes it
        // to the log.
        Assert.True(f.Logged("[Browser] https://help.example/Town"));
    }

    [Fact]
    public void UpdateRunReadsVersionListsS3AndLoadsTheDownloadedOptionList()
    {
        // No option list is given, so the one the update run loads has to come from the web root.
        using var f = new LauncherFixture(options: null);
        WebRootData.Release(f.WebRoot, Newest, new DateTime(2023, 6, 2));
        // The launcher version in the web root equals Application.version, so no updater is
        // fetched and the run goes on to S3 and the option list.
        WebRootData.Common(f.WebRoot, Application.version, WebRootData.OptionCsv);
        f.Start();
        // The state is set after Start so that the update run begins from VERSIONFILE_CHECK.
        LauncherManager.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.VERSIONFILE_CHECK;
        Assert.True(f.Started());
        Assert.Equal(Application.version, LauncherManager.instance.launcherS3Ver);
        Assert.StartsWith("Launcher:", File.ReadAllText(Path.Combine(f.Data, "Version", "version.txt")));
        Assert.Single(S3Loader.instance.m_ListReleaseVersions);
        Assert.Equal(WebRootData.OptionCsv, File.ReadAllText(Path.Combine(f.Data, "Version", "optionList.byte")));
        // The option CSV holds three Map options: Town, City and the hidden one the package list
        // leaves out, and all three are loaded here.
        Assert.Equal(3, LauncherManager.instance.m_userOptionListData.DicCategortyOption[OPTION_CATEGORY.Map].ListCategortyOption.Count);
    }

    [Fact]
    public void OtherLauncherVersionDownloadsTheUpdaterAndRunsIt()
    {
        using var f = new LauncherFixture(options: null);
        // "9.9.9" differs from Application.version, which takes the updater path instead of the
        // option download.
        WebRootData.Common(f.WebRoot, "9.9.9", WebRootData.OptionCsv);
        // The update script is copied into the fixture root; the test then waits for the player to
        // quit and for a file named updated to appear there.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "LauncherUpdate.sh"), Path.Combine(f.Root, "LauncherUpdate.sh"));
        var scene = f.Start();
        LauncherManager.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.VERSIONFILE_CHECK;
        Assert.True(f.Until(() => f.Quit && File.Exists(Path.Combine(f.Root, "updated"))));
        Assert.True(scene.Dialog(UI_TYPE.NEWLAUNCHERDOWN).gameObject.activeSelf);
        Assert.True(File.Exists(Path.Combine(f.Data, "LauncherUpdater", "LauncherUpdater.sh")));
        // The run stops for the update before the option list is downloaded.
        Assert.False(File.Exists(Path.Combine(f.Data, "Version", "optionList.byte")));
    }
}
