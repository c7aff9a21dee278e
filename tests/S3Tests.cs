using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J9: S3Loader's list of simulator releases, read page by page from the bucket of the web root.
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

    [Fact]
    public void ReleaseListKeepsLinuxBuildsOfTheServersFolderOverAllPages()
    {
        Engine.Clear();
        string data = Path.Combine(m_Root, "Data");
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "networkInfo.txt"), "Connect>true\nip>http://127.0.0.1:9/");   // local server: "Debug"
        for (int i = 0; i < 1000; i++) Put("Asset/Simulator/Debug/Data/" + i + ".bin");   // the first page of 1000 keys
        Put("Asset/Simulator/Debug/Simulator_1.0.0.2_Linux.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Linux.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Windows.zip");
        Put("Asset/Simulator/Debug/Simulator_1.0.0.1_Linux_P3.zip");   // a USB build: only with a platform name
        Put("Asset/Simulator/Release/Simulator_1.0.0.3_Linux.zip");
        SceneBuilder.Build(data);
        LauncherManager.instance.enabled = false;   // its state machine stays where it is
        Engine.WebRoot = Path.Combine(m_Root, "web");

        bool done = false;
        S3Loader.instance.GetObjects(() => done = true);
        Assert.True(Engine.RunUntil(() => done));
        Assert.Equal(new[] { "Asset/Simulator/Debug/Simulator_1.0.0.1_Linux.zip", "Asset/Simulator/Debug/Simulator_1.0.0.2_Linux.zip" },
            S3Loader.instance.m_ListReleaseVersions.Select(o => o.Key));
    }
}
