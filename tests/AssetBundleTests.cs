/*
 * Runs the asset-bundle loader and downloader against files written into a fresh temporary folder.
 * The constructor points Application.dataPath there and registers its Bundle folder as the bundle
 * source. Each test writes the bundle, manifest or zip files it needs, and Dispose deletes the
 * whole folder. The version-check and client-data cases go through an AssetBundleDownloader
 * component on a new GameObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using AssetBundles;
using UnityEngine;
using Xunit;

// Asset-bundle load operations, and the install's bundle decisions (version check, client data).
public class AssetBundleTests : IDisposable
{
    /// <summary>
    /// A new GUID per instance; xUnit builds one instance per test, so no two tests share files.
    /// </summary>
    readonly string m_Root = Path.Combine(Path.GetTempPath(), "abtests-" + Guid.NewGuid().ToString("N"));
    readonly string m_Bundle;

    public AssetBundleTests()
    {
        Engine.Clear();
        Application.dataPath = Path.Combine(m_Root, "Data");
        m_Bundle = Application.dataPath + "/Bundle/";
        Directory.CreateDirectory(m_Bundle);
        // Registered before any test body runs, so Initialize and the downloader look in this
        // folder.
        AssetBundleManager.SetSourceAssetBundleURL(Application.dataPath, "/Bundle/");
    }

    public void Dispose() => Directory.Delete(m_Root, true);

    [Fact]
    public void SimulationOperationIsDoneAtOnce()
    {
        var asset = new TextAsset("x");
        var operation = new AssetBundleLoadAssetOperationSimulation(asset);
        // A simulation operation holds its asset from the start, so Update and MoveNext both
        // return false at once.
        Assert.False(operation.Update());
        Assert.False(operation.MoveNext());
        Assert.Same(asset, operation.GetAsset<TextAsset>());
        // Asking for another type gives null.
        Assert.Null(operation.GetAsset<AssetBundleManifest>());
    }

    [Fact]
    public void ManifestIsPublishedOrMissingIsLogged()
    {
        File.WriteAllText(m_Bundle + "linux", "");
        // An empty bundle file beside its text manifest is enough, and the bundle names are
        // published in manifest order.
        File.WriteAllText(m_Bundle + "linux.manifest",
            "ManifestFileVersion: 0\nAssetBundleManifest:\n  AssetBundleInfos:\n    Info_0:\n      Name: cldata\n      Dependencies: {}\n    Info_1:\n      Name: map1.scene\n");
        AssetBundleManager.Initialize();
        Assert.Equal(new[] { "cldata", "map1.scene" }, AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles());

        // Without the bundle file, Initialize leaves the manifest null and logs the missing name.
        File.Delete(m_Bundle + "linux");
        using var log = new LogCapture();
        AssetBundleManager.Initialize();
        Assert.Null(AssetBundleManager.AssetBundleManifestObject);
        Assert.Contains(log.Lines, m => m.Contains("Not Load Bundle") && m.Contains("linux"));

        var operation = new AssetBundleLoadManifestOperation("linux", "AssetBundleManifest", typeof(AssetBundleManifest));
        operation.Update();
        // The operation counts as done after one Update, even though the bundle is missing.
        Assert.True(operation.IsDone());
    }

    [Fact]
    public void VersionCheckAsksForMissingAndChangedBundles()
    {
        var downloader = new GameObject("AssetBundleDownloader").AddComponent<AssetBundleDownloader>();
        downloader.m_NewBundlePath = "/Bundle/";
        // Each key holds a version folder before the bundle name; the versions here are 1.0 and
        // 2.0.
        const string v1 = "Asset/Bundle/Debug/1.0/linux/", v2 = "Asset/Bundle/Debug/2.0/linux/";
        foreach (var name in new[] { "held.vehicle", "changed.obstacle" }) File.WriteAllText(m_Bundle + name, "");
        var keys = new List<string> { v1 + "held.vehicle", v1 + "changed.obstacle", v1 + "missing.scene" };
        bool? result = null;
        // Two of the three bundles are on disk, so the callback gets true and only the missing one
        // is queued.
        downloader.BundleVersionCheck(keys, value => result = value);
        Assert.True(result);
        Assert.Equal(new[] { "missing.scene" }, downloader.m_reqDownloadList.ConvertAll(x => x.Key));

        File.WriteAllText(m_Bundle + "missing.scene", "");
        // Once the download is saved, the same keys need nothing and the callback gets false.
        downloader.CompleteDownSaveVersionData();
        downloader.BundleVersionCheck(keys, value => result = value);
        Assert.False(result);

        // A new version for a bundle already on disk queues it again.
        keys[1] = v2 + "changed.obstacle";
        downloader.BundleVersionCheck(keys, value => result = value);
        Assert.True(result);
        Assert.Equal(new[] { "changed.obstacle" }, downloader.m_reqDownloadList.ConvertAll(x => x.Key));
    }

    [Fact]
    public void ClientDataTableIsReadFromCldataBundle()
    {
        using (var zip = ZipFile.Open(m_Bundle + "cldata", ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("Assets/ClientData/MapData.csv").Open()))
            writer.Write("ID,Category,Option Name,Resource\n101,Highway,Big Map,bigmap\n");
        var downloader = new GameObject("AssetBundleDownloader").AddComponent<AssetBundleDownloader>();

        // Rows come from the MapData entry of the cldata zip and are keyed by the CSV header.
        var rows = downloader.GetLoadClientData("MapData");
        Assert.Single(rows);
        Assert.Equal("bigmap", rows[0]["Resource"]);
        Assert.Equal("bigmap", MData.LoadData(rows, OPTION_CATEGORY.Map)[0].resource);
        // A table that is not in the zip gives an empty list.
        Assert.Empty(downloader.GetLoadClientData("SensorData"));
    }
}
