/*
 * Password change popup: the change button sends the new password to the server only when both
 * fields match, Escape closes it, and disabling it tells the simulator UI to enable its mesh
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgChangePassword : Dialog
{
	#region [ inspector variable ]

	[SerializeField]
	private SolvotixUIButton				m_btnChange				= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputPassword			= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputCheckPassword	= null;
	#endregion

	protected override void Awake()
	{
		m_btnChange.onClick.AddListener(() => { OnClickChangePassword(); });
	}

	protected override void Update()
	{
		base.Update();
		if (Input.GetKey(KeyCode.Escape))
		{
			OnClickClose();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_EnableMesh());
	}

	#region [ Button Events ]

	public void OnClickChangePassword()
	{
		// A mismatch returns silently, with no request and no message.
		if(m_inputPassword.text.Equals(m_inputCheckPassword.text) == false)
		{
			return;
		}

		NetworkManager.Instance.RequestModifyUserPassword(m_inputPassword.text, m_inputCheckPassword.text);
	}
	#endregion
}
