/*
 * Pairs a loaded AssetBundle with a reference count that starts at one on construction.
 */
using System;

namespace AssetBundles
{
	using UObject = UnityEngine.Object;
	public class LoadedAssetBundle
	{
		public UnityEngine.AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(UnityEngine.AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}

}
