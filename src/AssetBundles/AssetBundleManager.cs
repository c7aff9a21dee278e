/*
 * Loads bundles from the folder set by SetSourceAssetBundleURL (data path + bundle folder, where the
 * bundles were downloaded flat by file name) and keeps them by bundle name. Initialize loads the
 * platform bundle and ticks its manifest operation to the end, so AssetBundleManifestObject is set
 * (or null when the bundle or its manifest is missing) when it returns.
 * The platform bundle is named after the platform folder of the bundle keys
 * ("Asset/Bundle/<Debug|Release|Stage>/<version>/linux/..."; S3Loader lists them by the prefix "lin"),
 * so "linux" for this Linux build. Lower case also keeps it and its .manifest from the clean-up of
 * LauncherManager.BundleFileCheck, which spares file names containing "lin".
 */
namespace AssetBundles
{
	using System.Collections.Generic;
	using UnityEngine;

	public class AssetBundleManager
	{
#if UNITY_STANDALONE_WIN
		const string PlatformBundleName = "windows";
#else
		const string PlatformBundleName = "linux";
#endif
		static string m_BaseDownloadingURL = string.Empty;
		static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

		public static AssetBundleManifest AssetBundleManifestObject;

		public static string BaseDownloadingURL
		{
			get { return m_BaseDownloadingURL; }
		}

		public static void SetSourceAssetBundleURL(string dataPath, string folder)
		{
			// Bundles loaded from another folder would shadow the ones of the new folder.
			UnloadAll();
			m_BaseDownloadingURL = dataPath + folder;
		}

		public static void Initialize()
		{
			// A new download may have replaced the platform bundle, so it is loaded afresh.
			UnloadAll();
			AssetBundleManifestObject = null;
			LoadAssetBundle(PlatformBundleName);
			var operation = new AssetBundleLoadManifestOperation(PlatformBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
			while (operation.Update() && !operation.IsDone())
			{
			}
		}

		public static void LoadAssetBundle(string assetBundleName)
		{
			if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
				return;

			AssetBundle bundle = AssetBundle.LoadFromFile(m_BaseDownloadingURL + assetBundleName);
			if (bundle == null)
				MLog.Log(LOG_LEVEL.LEVEL4, "[AssetBundleManager] Not Load Bundle " + m_BaseDownloadingURL + assetBundleName);
			else
				m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
		}

		/// <summary>
		/// Loading is synchronous, so a bundle that is not loaded has failed: error says so.
		/// </summary>
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			LoadedAssetBundle bundle;
			error = m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle) ? null : "[AssetBundleManager] Not Loaded Bundle " + assetBundleName;
			return bundle;
		}

		static void UnloadAll()
		{
			foreach (LoadedAssetBundle item in m_LoadedAssetBundles.Values)
				item.m_AssetBundle.Unload(false);
			m_LoadedAssetBundles.Clear();
		}
	}
}
