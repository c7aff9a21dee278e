/*
 * These load operations implement IEnumerator so a coroutine can yield on them. MoveNext keeps the
 * coroutine waiting while IsDone is false, and Current is always null. Update returns true while
 * the operation still needs ticking. The simulation variant is done at once, and the manifest
 * variant publishes the loaded manifest to AssetBundleManager when its request finishes.
 */
namespace AssetBundles
{
	using System.Collections;
	using UnityEngine;

	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public abstract bool Update();

		public abstract bool IsDone();

		#region IEnumerator interface
		public object Current
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Returning true while not done makes a yielding coroutine wait another frame.
		/// </summary>
		public bool MoveNext()
		{
			return !IsDone();
		}

		/// <summary>
		/// Reset does nothing, so an operation cannot be restarted.
		/// </summary>
		public void Reset()
		{
		}
		#endregion

		virtual public AsyncOperation GetAsync()
		{
			return null;
		}

		virtual public AssetBundle GetAsset()
		{
			return null;
		}

		virtual public string GetAssetName()
		{
			return string.Empty;
		}

		virtual public string GetName()
		{
			return string.Empty;
		}
	}

	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		abstract public T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T>()
		{
			// The as cast yields null when the stored object is not a T.
			return m_SimulatedObject as T;
		}

		public override bool Update()
		{
			// False means no further updates are needed.
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();

			// Until the request exists and reports done, Update returns true so the caller keeps
			// ticking.
			if (m_Request != null && m_Request.isDone)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();

                if (AssetBundleManager.AssetBundleManifestObject == null)
                {
                    MLog.Log(LOG_LEVEL.LEVEL1, "[AssetBundleManager] Not Load Manifest File");
                }
                else
                {
                    MLog.Log(LOG_LEVEL.LEVEL1, "[AssetBundleManager] Load Complete Manifest File");
                }

				// Returns false even if the manifest failed to load, so a failure ends the
				// operation too.
				return false;
			}
			else
				return true;
		}
	}
}
