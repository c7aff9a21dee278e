/*
 * Account editing dialog. Whenever it becomes active, and on Refresh, it fills its fields from the
 * network manager's cached user info, converting epoch seconds into readable times and selecting
 * the country by name. The modify button sends country, affiliation, email, both password fields
 * and the admin key back to the server. The admin and USB serial sections show or hide according
 * to the account flag and the key-lock driver check. Disabling the dialog re-enables the simulator
 * mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DlgModify : Dialog
{
    /// <summary>
    /// Resource path of this dialog's prefab; the part after '/' is the dialog name.
    /// </summary>
    public static string prefabsPath = "UI/DlgModify";

    #region [ inspector variable ]
    [SerializeField]
    private SolvotixUIButton m_btnModify = null;

    [SerializeField]
    private SolvotixUIInputField m_inputId = null;
    [SerializeField]
    private SolvotixUIInputField m_inputPassword = null;
    [SerializeField]
    private SolvotixUIInputField m_inputConfirmPassword = null;
    [SerializeField]
    private SolvotixUIInputField m_inputAdminKey = null;
    [SerializeField]
    private SolvotixUIInputField m_inputAffiliation = null;
    [SerializeField]
    private SolvotixUIInputField m_inputEmail = null;
    [SerializeField]
    private SolvotixUIDropdown m_dropCountry = null;
    [SerializeField]
    private SolvotixUIInputField m_inputSimCount = null;
    [SerializeField]
    private SolvotixUIInputField m_inputLastConnectionTime = null;
    [SerializeField]
    private SolvotixUIInputField m_inputTotalPlayTime = null;
    [SerializeField]
    private SolvotixUIInputField m_inputExpirationDate = null;
    [SerializeField]
    private SolvotixUIInputField m_inputUsbSerialNum = null;
    [SerializeField]
    private GameObject m_goUsbSerialNumber = null;

    [SerializeField]
    private GameObject m_goAdminAccount = null;
    #endregion

    protected override void Awake()
    {
        base.Awake();

        m_btnModify.onClick.AddListener(() => { OnClickModify(); });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Repopulated on every enable, so reopening shows the current cached values and drops
        // unsent edits.
        SetUserInfo();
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
    public void OnClickModify()
    {
        // Sends the visible text of the selected option, not its index.
        var strCountry = m_dropCountry.options[m_dropCountry.value].text;
        NetworkManager.Instance.RequestModifyUserInfo(strCountry, m_inputAffiliation.text, m_inputEmail.text, m_inputPassword.text, m_inputConfirmPassword.text, m_inputAdminKey.text);
    }
    #endregion

    #region [ Properties ]
    public override void Refresh()
    {
        SetUserInfo();
    }

    private void SetUserInfo()
    {
        var userInfo = NetworkManager.Instance.userInfo;

        m_inputId.text = userInfo.userID;
        m_inputEmail.text = userInfo.userMail;
        m_inputAffiliation.text = userInfo.userOrganization;
        // For an empty or unknown nation, GetIndexByName returns -1 and that value is handed to
        // the dropdown.
        m_dropCountry.value = GetIndexByName(m_dropCountry, userInfo.userNation);
        m_inputSimCount.text = userInfo.conccurentMaxCount.ToString();

        // Timestamps are Unix seconds added to the UTC epoch, so 86400 becomes 1970-01-02
        // 00:00:00, displayed in UTC rather than local time.
        DateTime lastConnectionTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        lastConnectionTime = lastConnectionTime.AddSeconds(userInfo.lastConnectionTime);
        m_inputLastConnectionTime.text = string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", lastConnectionTime.Year, lastConnectionTime.Month, lastConnectionTime.Day, lastConnectionTime.Hour, lastConnectionTime.Minute, lastConnectionTime.Second);

        TimeSpan time = TimeSpan.FromSeconds(userInfo.totalPlayTime);
        // Days are folded into hours so totals keep counting past a day: 90000 seconds is 1 day 1
        // hour, shown as 25:00:00.
        m_inputTotalPlayTime.text = string.Format("{0:00}:{1:00}:{2:00}", time.Days * 24 + time.Hours, time.Minutes, time.Seconds);

        DateTime expireTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        expireTime = expireTime.AddSeconds(userInfo.expireTime);
        m_inputExpirationDate.text = string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", expireTime.Year, expireTime.Month, expireTime.Day, expireTime.Hour, expireTime.Minute, expireTime.Second);

        // Any nonzero flag marks an admin account.
        m_goAdminAccount.SetActive(userInfo.adminAccount != 0);

        // The serial number text is written even when its section is hidden.
        var isKeyLockCheck = LauncherManager.instance.m_keylokDriverWrapper.GetKeyCheckResult();
        m_goUsbSerialNumber.SetActive(isKeyLockCheck);
        m_inputUsbSerialNum.text = LauncherManager.instance.m_keylokDriverWrapper.LcsInfo.SerialNum.ToString();
    }

    /// <summary>
    /// Linear, case-sensitive search by option text; returns the first matching index, or -1 for a
    /// null dropdown, an empty name or no match.
    /// </summary>
    private int GetIndexByName(Dropdown _dropDown, string _strName)
    {
        if (_dropDown == null)
        {
            return -1;
        }

        if (string.IsNullOrEmpty(_strName) == true)
        {
            return -1;
        }

        List<Dropdown.OptionData> option = _dropDown.options;

        for (int i = 0; i < option.Count; i++)
        {
            if (option[i].text.Equals(_strName) == true)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion
}
