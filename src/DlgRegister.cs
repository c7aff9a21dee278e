/*
 * Sign-up form. Typing in the ID field strips every character other than word characters and
 * hyphens. The mail button asks the server to send a confirmation mail to the entered address. The
 * register button checks that ID, both passwords and affiliation are filled, then sends them to
 * the server together with the selected country and the email.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class DlgRegister : MonoBehaviour
{
	#region [ inspector variable ]

	[SerializeField]
	private SolvotixUIButton				m_btnRegister			= null;
	[SerializeField]
	private SolvotixUIButton				m_btnSendMail			= null;

	[SerializeField]
	private SolvotixUIInputField			m_inputID				= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputPassword			= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputCheckPassword	= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputAffiliation		= null;
	[SerializeField]
	private SolvotixUIInputField			m_inputEmail			= null;
    [SerializeField]
    private SolvotixUIDropdown             m_dropCountry           = null;
    #endregion

    private void Start()
    {
        m_inputID.onValueChanged.AddListener(arg0 => { OnCheckValue(); });
    }

    private void OnCheckValue()
    {
        // Writing the cleaned text back can raise onValueChanged again, but the second pass finds
        // nothing to strip, so it settles; e.g. "ab c!" becomes "abc".
        m_inputID.text = Regex.Replace(m_inputID.text, @"[^\w\-_]", "", RegexOptions.Singleline);
    }

    protected void Awake()
    {
        m_btnRegister.onClick.AddListener(() => { OnClickRegister(); });
        m_btnSendMail.onClick.AddListener(() => { OnClickEmail(); });
    }

    #region [ Button Events ]
    public void OnClickEmail()
    {
        NetworkManager.Instance.RequestSendConfirmationMail(m_inputEmail.text);
    }

	public void OnClickRegister()
	{
		// Email is not among the required fields; an empty required field shows a notice and
		// nothing is sent.
		if(string.IsNullOrEmpty(m_inputID.text) || string.IsNullOrEmpty(m_inputPassword.text) ||
			string.IsNullOrEmpty(m_inputCheckPassword.text) || string.IsNullOrEmpty(m_inputAffiliation.text))
		{
			MainUIManager.instance.NoticeAlarm("Please check the required Input-fields.");
			return;
		}

		var id = m_inputID.text;
		var pw = m_inputPassword.text;
		var confirmPw = m_inputCheckPassword.text;
		var organizat = m_inputAffiliation.text;
        // The visible option text, not its index, is sent as the country.
        var country = m_dropCountry.options[m_dropCountry.value].text;
        var email = m_inputEmail.text;

		NetworkManager.Instance.RequestSignup(id, pw, confirmPw, country, organizat, email);
	}
    #endregion
}
