/*
 * Short-lived notice toast: SetParam sets the message text and restarts an alpha tween, and when
 * the tween finishes, the listener added in Awake deactivates the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

using uTools;

public class DlgNoticeAlarm : Dialog
{
	#region [ sub class ]

	public class NoticeAlamParam : Param
	{
		private string					m_strNotice			= string.Empty;

		public NoticeAlamParam(string _strNotice)
		{
			m_strNotice = _strNotice;
		}

		public string GetNotice()
		{
			return m_strNotice;
		}
	}
	#endregion

	#region [ inspector variable ]

	[SerializeField]
	private SolvotixUIText		m_NoticeText	= null;

	[SerializeField]
	private TweenAlpha		m_TweenAlpha	= null;
	#endregion

	#region [ life Cycle ]

	protected override void Awake()
	{
		base.Awake();
		m_TweenAlpha.onFinished.AddListener(() => { Finished(); });
	}
	#endregion

	#region [ method ] 

	public override void SetParam(Param _param)
	{
		base.SetParam(_param);
		// A direct cast throws InvalidCastException for any other Param subtype; only a null param
		// reaches the return below.
		NoticeAlamParam param = (NoticeAlamParam)_param;

		if (param == null)
		{
			return;
		}
		m_NoticeText.text = param.GetNotice();

		TweenAlpha.Begin(m_TweenAlpha.gameObject, 1f, 0, 1f, 2f);
		this.m_TweenAlpha.enabled = true;
	}

	private void Finished()
	{
		gameObject.SetActive(false);
	}
	#endregion
}
