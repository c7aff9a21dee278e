/*
 * Loads one asset from a bundle that AssetBundleManager has loaded. The first Update starts the
 * asset request; the operation is done when the request is, or at once when the bundle is not loaded
 * (GetAsset then gives null).
 */
namespace AssetBundles
{
	using UnityEngine;

	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected string m_DownloadingError;
		protected System.Type m_Type;
		protected AssetBundleRequest m_Request = null;

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public override T GetAsset<T>()
		{
			if (m_Request != null && m_Request.isDone)
				return m_Request.asset as T;
			return null;
		}

		public override bool Update()
		{
			if (m_Request == null && m_DownloadingError == null)
			{
				LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
				if (bundle != null)
					m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
			}
			return !IsDone();
		}

		public override bool IsDone()
		{
			return m_DownloadingError != null || (m_Request != null && m_Request.isDone);
		}
	}
}
