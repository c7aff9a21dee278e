/*
 * Debug overlay that starts hidden and, once shown, displays a smoothed frame rate and the total
 * allocated memory in megabytes.
 */
using UnityEngine.Profiling;
using UnityEngine;
using UnityEngine.UI;

public class DlgLauncherDebug : MonoBehaviour
{
	#region [ inspector variable ]

	[SerializeField]
	private Text				txFPS			= null;
	[SerializeField]
	private Text				txtMemoryUsage	= null;
	#endregion

	private float				deltaTime		= 0.0f;

	private void Awake()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
		// Exponential moving average: each frame moves 10% toward the latest frame time, e.g. 0.02
		// followed by a 0.03 frame gives 0.021, shown as 48 FPS.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		float fps = Mathf.Round(1.0f / deltaTime);

		txFPS.text = "FPS  :  " + fps.ToString();
		txtMemoryUsage.text = "Memory Usage : " + (int)(Profiler.GetTotalAllocatedMemoryLong() / 1024f / 1024f)+ " MB";
	}
}
