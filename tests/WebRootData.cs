// Test data in the layout the launcher reads, made at test time as small zips: the web root's
// folders are the S3 bucket and the https hosts the code names (bucket.example lists and serves the
// releases, bundles, cldata, launcher updater and Common/Debug; bundle-bucket.example serves the
// bundles UIAssetBundleDownload fetches), an installed simulator as SimulatorInstallCheck counts
// it, and the state a successful login sets before the simulator screen opens.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

public static class WebRootData
{
    public const string Bucket = "bucket.example", BundleHost = "bundle-bucket.example";
    public const string Town = "10001001", City = "10001002", Sedan = "20001001", Truck = "20001002";
    /// <summary>Map: Town, City, Hidden (default 3); EgoVehicle: Sedan, Truck (default 2: shown only when on).
    /// option_category is the ID's category and subcategory digits, as Option.OptionMainCategory reads it.</summary>
    public const string OptionCsv = LauncherFixture.OptionCsv + Town + ",Town,10001,1\n" + City + ",City,10001,1\n10001003,Hidden,10001,3\n"
        + Sedan + ",Sedan,20001,1\n" + Truck + ",Truck,20001,2\n";

    /// <summary>Writes data as key under each host folder (the bucket when none is named).</summary>
    public static void Put(string webRoot, string key, byte[] data, params string[] hosts)
    {
        foreach (var host in hosts.Length == 0 ? new[] { Bucket } : hosts)
        {
            var file = Path.Combine(webRoot, host, key);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
        }
    }

    public static void Put(string webRoot, string key, string text, params string[] hosts) => Put(webRoot, key, Encoding.UTF8.GetBytes(text), hosts);

    /// <summary>A zip of (path, text) entries; a path ending in '/' is a folder, a file whose text starts with "#!" is executable.</summary>
    public static byte[] Zip(params (string path, string text)[] entries)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (path, text) in entries)
            {
                var entry = zip.CreateEntry(path);
                if (text?.StartsWith("#!") == true) entry.ExternalAttributes = Convert.ToInt32("100755", 8) << 16;
                if (text != null) using (var w = new StreamWriter(entry.Open())) w.Write(text);
            }
        return ms.ToArray();
    }

    public static string SimulatorName(string version) => "Simulator_" + version + "_Linux";

    /// <summary>A simulator build: three files (the executable a script that writes "simulator VERSION" to "ran" beside it and runs a second), two folders, three data folders.</summary>
    public static byte[] SimulatorZip(string version)
    {
        var dir = SimulatorName(version) + "/";
        return Zip((dir + "Simulator.x86_64", "#!/bin/sh\necho simulator " + version + " > \"$(dirname \"$0\")/ran\"\nsleep 1\n"), (dir + "SimulatorVersion.txt", version),
            (dir + "UnityPlayer.so", ""), (dir + "lib/", null), (dir + "Simulator_Data/Managed/", null),
            (dir + "Simulator_Data/Plugins/", null), (dir + "Simulator_Data/Resources/", null));
    }

    /// <summary>A release zip in the bucket's Asset/Simulator/Debug/, dated (the list orders by it); returns its key.</summary>
    public static string Release(string webRoot, string version, DateTime modified)
    {
        var key = "Asset/Simulator/Debug/" + SimulatorName(version) + ".zip";
        Put(webRoot, key, SimulatorZip(version));
        File.SetLastWriteTime(Path.Combine(webRoot, Bucket, key), modified);
        return key;
    }

    /// <summary>The version installed in the data folder's Project/Simulator.</summary>
    public static void Install(string data, string version)
    {
        using var zip = new ZipArchive(new MemoryStream(SimulatorZip(version)));
        zip.ExtractToDirectory(Path.Combine(data, "Project", "Simulator"));
    }

    public static readonly string[] BundleNames = { "town.scene", "city.scene", "sedan.vehicle", "truck.vehicle" };

    /// <summary>A version's bundles under Asset/Bundle/Debug/VERSION/linux/ in the bucket and the bundle host: cldata (MapData and
    /// EgoVehicleData tables, resource = bundle name, description URL https://help.example/NAME), the platform bundle
    /// "linux" with its manifest, and BundleNames.</summary>
    public static void Bundles(string webRoot, string version)
    {
        string folder = "Asset/Bundle/Debug/" + version + "/linux/";
        string Table(params (string id, string name)[] rows) => "ID,Category,Option Name,Resource,Description Url\n"
            + string.Concat(rows.Select(r => $"{r.id},,{r.name},{r.name.ToLower()},https://help.example/{r.name}\n"));
        Put(webRoot, folder + "cldata", Zip(("MapData.csv", Table((Town, "Town"), (City, "City"))),
            ("EgoVehicleData.csv", Table((Sedan, "Sedan"), (Truck, "Truck")))), Bucket, BundleHost);
        Put(webRoot, folder + "linux", "platform", Bucket, BundleHost);
        Put(webRoot, folder + "linux.manifest", "ManifestFileVersion: 0\nAssetBundleManifest:\n  AssetBundleInfos:\n"
            + string.Concat(BundleNames.Prepend("cldata").Select((n, i) => $"    Info_{i}:\n      Name: {n}\n")), Bucket, BundleHost);
        foreach (var name in BundleNames) Put(webRoot, folder + name, Zip((name, name)), Bucket, BundleHost);
    }

    /// <summary>Common/Debug/version.txt ("Launcher:VERSION" first, CRLF lines), optionList.csv and the Linux launcher updater zip.</summary>
    public static void Common(string webRoot, string launcherVersion, string optionCsv)
    {
        Put(webRoot, "Common/Debug/version.txt", "Launcher:" + launcherVersion + "\r\nSimulator:1.0\r\n");
        Put(webRoot, "Common/Debug/optionList.csv", optionCsv);
        Put(webRoot, "Asset/LauncherUpdater/Debug/LauncherUpdater_Lin.zip", Zip(("LauncherUpdater.sh", "echo ran > \"$(dirname \"$0\")/../../updated\"\n")));
    }

    /// <summary>Behind the licence check: sets what a successful login sets (user info with runner key "RK", the given options on), closes MAIN and opens SIMULATOR.</summary>
    public static void OpenSimulator(string maintenanceTime, params string[] optionsOn)
    {
        NetworkManager.Instance.userInfo = new UserInfo { userIDX = 7, userID = "tester", runner_key = "RK", maintenance_time = maintenanceTime };
        foreach (var id in optionsOn) LauncherManager.instance.SetOption(long.Parse(id), 1);
        MainUIManager.instance.UIClose(UI_TYPE.MAIN);
        MainUIManager.instance.UIOpen(UI_TYPE.SIMULATOR);
    }
}
