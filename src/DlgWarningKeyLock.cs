/*
 * Countdown warning shown while the key-lock check fails. Enabling it pauses game time. Each frame
 * it closes itself as soon as the key check or the local server check passes. Otherwise it counts
 * down in unscaled time, shows the remaining seconds during the last ten, and at zero logs out
 * once: through the server when an internet connection is found, locally otherwise. SetParam
 * resets the texts, timer and logout flag, and Release restores the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgWarningKeyLock : Dialog
{
	public class WarningParam : Param
	{
		public string	desc1;
		public string	desc2;
		public float	timer;

		public WarningParam(string _desc1, string _desc2, float _timer)
		{
			desc1 = _desc1;
			desc2 = _desc2;
			timer = _timer;
		}
	}

    #region [ inspector variable ]

    [SerializeField]
    private SolvotixUIText					m_txtDesc1				= null;
    [SerializeField]
    private SolvotixUIText					m_txtDesc2				= null;
    [SerializeField]
    private SolvotixUIText					m_txtTimer				= null;
    #endregion

    public float						RemainTime				= 0.0f;
    private bool						m_bLogoutRequested		= false;


	protected override void Update()
	{
		base.Update();

		bool keyCheck = LauncherManager.instance.m_keylokDriverWrapper.GetKeyCheckResult();
		if (keyCheck == true)
		{
			MainUIManager.instance.UIClose(UI_TYPE.WARNINGKEYLOK);
			return;
		}

		if (LauncherManager.instance.m_localServer.m_CheckLocalServer == true)
		{
			MainUIManager.instance.UIClose(UI_TYPE.WARNINGKEYLOK);
			return;
		}

		// Unscaled time is needed because OnEnable sets timeScale to 0, which would freeze a
		// scaled countdown.
		RemainTime -= Time.unscaledDeltaTime;
		if (10.0f < RemainTime)
		{
			return;
		}

		m_txtTimer.gameObject.SetActive(true);
		if (RemainTime <= 0.0f)
		{
			RemainTime = 0.0f;
		}
		// Casting truncates, so 9.7 seconds remaining is shown as 9.
		m_txtTimer.text = string.Format("Logout simulation in {0} seconds", (int)RemainTime);

		// The flag limits the logout request to one per SetParam, even though RemainTime stays at
		// zero on later frames.
		if (RemainTime == 0.0f && m_bLogoutRequested == false)
		{
			m_bLogoutRequested = true;
			if (LauncherManager.CheckForInternetConnection() == true)
			{
				NetworkManager.Instance.RequestLogout();
			}
			else
			{
				LauncherManager.instance.LogoutSuccess();
			}
		}
	}

	public override void SetParam(Param _param)
	{
		WarningParam param = _param as WarningParam;
		if (param == null)
		{
			return;
		}

		m_txtDesc1.text = param.desc1;
		m_txtDesc2.text = param.desc2;
		RemainTime = param.timer;
		m_bLogoutRequested = false;
	}

	#region [ life cycle ]

	protected override void OnEnable()
	{
		base.OnEnable();
		m_txtTimer.gameObject.SetActive(false);

		// Fifteen seconds applies unless SetParam later sets another timer.
		RemainTime = 15f;
		Time.timeScale = 0f;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	public override void Release()
	{
		base.Release();
		Time.timeScale = 1f;
	}
	#endregion
}
