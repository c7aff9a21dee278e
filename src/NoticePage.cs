/*
 * Embedded browser page for notices: Initialize loads the URL set in the inspector, and SetUrl can
 * point the browser at another address at any time.
 */
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine;

public class NoticePage : MonoBehaviour
{
	#region [ Private Variable ]

	[SerializeField]
	private string							m_strUrl						= string.Empty;
	#endregion

	#region [ inspector variable ]

	[SerializeField]
	private Browser m_browser;
	#endregion


	public void Initialize()
	{
		SetUrl(m_strUrl);
	}

	public void SetUrl(string strUrl)
	{
		m_browser.Url = strUrl;
	}
}
