using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// S3Loader's list of simulator releases, read page by page from the bucket of the web root.
public class S3Tests : IDisposable
{
    readonly string m_Root = Path.Combine(Path.GetTempPath(), "s3tests-" + Guid.NewGuid().ToString("N"));
    readonly string m_WebRoot = Engine.WebRoot;

    public void Dispose()
    {
        Engine.WebRoot = m_WebRoot;
        Directory.Delete(m_Root, true);
    }

    void Put(string key)
    {
        string file = Path.Combine(m_Root, "web", "bucket.example", key);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "zip");
    }

    LauncherScene Build()
    {
        Engine.Clear();
        string data = Path.Combine(m_Root, "Data");
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "networkInfo.txt"), "Connect>true\nip>http://127.0.0.1:9/");   // local server: "Debug"
        var scene = SceneBuilder.Build(data);
        LauncherManager.instance.enabled = false;   // its state machine stays where it is
        Engine.WebRoot = Path.Combine(m_Root, "web");
        return scene;
    }

    [Fact]
    public void ReleaseListKeepsLinuxBuildsOfTheServersFolderOverAllPages()
    {
        for (int i = 0; i < 1000; i++) Put("Asset/Simulator/Debug/Data/" + i + ".bin");   // the first page of 1000 keys
        Put("Asset/Simulator/Debug/Simulator_1.0.0.2_Linux.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Linux.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Windows.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Linux_P3.zip");   // a USB build: only with a platform name
        Put("Asset/Simulator/Release/Simulator_1.0.0.3_Linux.zip");
        Build();

        bool done = false;
        S3Loader.instance.GetObjects(() => done = true);
        Assert.True(Engine.RunUntil(() => done));
        Assert.Equal(new[] { "Asset/Simulator/Debug/Simulator_1.0.0.1_Linux.zip", "Asset/Simulator/Debug/Simulator_1.0.0.2_Linux.zip" },
            S3Loader.instance.m_ListReleaseVersions.Select(o => o.Key));
    }

    // A bucket that can't be reached: the listings still call back, a failed upload is shown.
    [Fact]
    public void FailedListingsCallBackAndAFailedUploadIsShown()
    {
        var scene = Build();
        bool listed = false, bundles = false;
        S3Loader.instance.GetObjects(() => listed = true);
        S3Loader.instance.GetBundleList("1.0.0.1", _ => bundles = true);
        Assert.True(Engine.RunUntil(() => listed && bundles));

        string file = Path.Combine(m_Root, "a.json");
        File.WriteAllText(file, "scenario");
        S3Loader.instance.UPLoadScenario("SOLVOTIXDefault/Town/a.json", new FileStream(file, FileMode.Open, FileAccess.Read));
        Assert.True(Engine.RunUntil(() => scene.Screen().Contains("Upload failed : SOLVOTIXDefault/Town/a.json")));
        Engine.Clear();
    }
}
