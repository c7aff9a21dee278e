/*
 * Login form: the login button or the Return key sends the entered ID and password to the server
 * and stores the same pair in the launcher manager, while the forgot-password button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgLogin : MonoBehaviour
{
	#region [ inspector variable ]
	[SerializeField]
	private SolvotixUIInputField			m_inputID			= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputPassword		= null;

	[SerializeField]
	private SolvotixUIButton				m_btnLogin			= null;
	[SerializeField]
	private SolvotixUIButton				m_btnForgetPwd		= null;
	#endregion

	protected void Awake()
	{
		m_btnLogin.onClick.AddListener(() => { OnClickLogin(); });
		m_btnForgetPwd.onClick.AddListener(() => { OnClickForgetPwd(); });
	}

	protected void Update()
	{
		// Only the main Return key triggers this, not keypad Enter.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			OnClickLogin();
		}
	}

	public void OnClickLogin()
	{
		var id = m_inputID.text;
		var pw = m_inputPassword.text;

		NetworkManager.Instance.RequestLogin(id, pw);
		LauncherManager.instance.SetIDPW(id, pw);
	}

	public void OnClickForgetPwd()
	{
	}
}
