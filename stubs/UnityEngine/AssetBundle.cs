// Stand-in for Unity's asset bundles (AssetBundle, AssetBundleManifest and their async requests). A real
// bundle is an engine format; here a bundle file is a zip archive of named assets, each entry a TextAsset
// found by its entry path or file name, with or without extension (case-insensitive, as Unity). The
// platform bundle's manifest is Unity's text manifest beside it ("<bundle file>.manifest", listing
// "AssetBundleManifest: / AssetBundleInfos: / Info_N: / Name: ..."), and that bundle file may be anything.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        string m_Path;
        string[] m_Entries;
        AssetBundleManifest m_Manifest;
        readonly List<Object> m_Loaded = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var manifest = path + ".manifest";
            var bundle = new AssetBundle { m_Path = path, name = Path.GetFileName(path) };
            if (File.Exists(manifest) && File.ReadAllText(manifest).Contains("AssetBundleManifest:"))
                bundle.m_Manifest = new AssetBundleManifest { name = "AssetBundleManifest",
                    m_Bundles = Regex.Matches(File.ReadAllText(manifest), @"^\s+Name:\s*(.+?)\s*$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray() };
            try { using (var zip = ZipFile.OpenRead(path)) bundle.m_Entries = zip.Entries.Where(e => e.Name != "").Select(e => e.FullName).ToArray(); }
            catch (InvalidDataException)
            {
                if (bundle.m_Manifest == null) { Debug.LogError("Unable to read header from archive file: " + path); return null; }
                bundle.m_Entries = new string[0];
            }
            return bundle;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Manifest != null && type.IsAssignableFrom(typeof(AssetBundleManifest)) && name.Equals("AssetBundleManifest", StringComparison.OrdinalIgnoreCase))
                return m_Manifest;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            bool Named(string e) => new[] { e, Path.GetFileName(e), Path.GetFileNameWithoutExtension(e) }.Contains(name, StringComparer.OrdinalIgnoreCase);
            var entry = m_Entries.FirstOrDefault(Named);
            if (entry == null) return null;
            using (var zip = ZipFile.OpenRead(m_Path))
            using (var reader = new StreamReader(zip.GetEntry(entry).Open()))
            {
                var asset = new TextAsset(reader.ReadToEnd()) { name = Path.GetFileNameWithoutExtension(entry) };
                m_Loaded.Add(asset);
                return asset;
            }
        }
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true };

        /// <summary>The bundle compares equal to null afterwards; with true, so do the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in m_Loaded) o.m_Destroyed = true;
            m_Loaded.Clear();
            m_Destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal string[] m_Bundles;
        public string[] GetAllAssetBundles() => (string[])m_Bundles.Clone();
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
