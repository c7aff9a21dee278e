/*
 * Runs the launcher login screen and declares the pairing of an S3 bundle object with an Option
 * that the bundle download dialog takes. Awake wires the sign-in and sign-up buttons, initializes
 * LauncherManager, starts in ID/password mode and lays the pages out for the current UI view.
 * SetParam then switches to USB, local-server or ID/password mode, each recording
 * LauncherManager.LOGIN_STATE and toggling the matching pages. The USB and local-server modes
 * start a coroutine that waits for its device check before logging in online or reading data
 * offline.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public struct S3BundleDownOption
{
    /// <summary>
    /// The bundle download dialog reads only this object's Key, for both the filter and the
    /// download address.
    /// </summary>
    public Amazon.S3.Model.S3Object m_Bundle;
    public Option m_Option;

    public S3BundleDownOption(Amazon.S3.Model.S3Object _Bundle, Option _Option)
    {
        m_Bundle = _Bundle;
        m_Option = _Option;
    }
}


public class UIMain : Dialog
{
    public class MainParam : Param
    {
        public LOGIN_STATETYPE type;

        public MainParam(LOGIN_STATETYPE _type)
        {
            type = _type;
        }
    }

    [SerializeField] private Image m_imgLogo;
    [SerializeField] private Image m_TitleimgLogo;
    [SerializeField] private Text m_txtVersion;

    [SerializeField] private Vector3 m_vPagePos = Vector3.zero;
    [SerializeField] private GameObject m_SignBG;
    [SerializeField] private GameObject m_goUSBPage;
    [SerializeField] private GameObject m_goLoginPage;
    [SerializeField] private GameObject m_goLoginSignInPage;
    [SerializeField] private GameObject m_goLoginSignUpPage;
    [SerializeField] private SolvotixUIButton m_btnLoginSignIn;
    [SerializeField] private SolvotixUIButton m_btnLoginSignUp;

    [SerializeField] private SolvotixUIInputField m_inputFieldID;
    [SerializeField] private SolvotixUIInputField m_inputFieldPW;
    [SerializeField] private GameObject m_goStage;
    MainParam m_mainParam = null;

    protected override void Awake()
    {
        base.Awake();

        m_btnLoginSignIn.onClick.AddListener(() => { OnClickSignIn(); });
        m_btnLoginSignUp.onClick.AddListener(() => { OnClickSignUp(); });
        LauncherManager.instance.Initialize();
        IDPWSet();
        m_txtVersion.text = Application.version;

        // The inspector offset m_vPagePos applies only in Expansion; Reduction places both login
        // pages at the origin.
        var vIDAndPassPos = m_vPagePos;

        switch (MainUIManager.instance.uI_VIEW)
        {
            case UI_VIEW.Reduction:
                vIDAndPassPos = Vector3.zero;
                m_SignBG.SetActive(false);
                m_SignBG.SetActive(false);
                m_imgLogo.gameObject.SetActive(false);
                m_TitleimgLogo.gameObject.SetActive(true);
                m_TitleimgLogo.SetNativeSize();
                break;
            case UI_VIEW.Expansion:
                m_SignBG.SetActive(true);
                m_imgLogo.gameObject.SetActive(true);
                m_TitleimgLogo.gameObject.SetActive(false);
                break;
        }

        m_goLoginSignInPage.transform.localPosition = vIDAndPassPos;
        m_goLoginSignUpPage.transform.localPosition = vIDAndPassPos;
        // Deactivating then reactivating runs the stage object's OnDisable and OnEnable handlers
        // again when it starts active.
        m_goStage.SetActive(false);
        m_goStage.SetActive(true);

    }
    public override void Refresh()
    {
        base.Refresh();

        // Every refresh returns the dialog to the sign-in page, hiding sign-up.
        OnClickSignIn();
    }
    public override void SetParam(Param _param)
    {
        base.SetParam(_param);

        // A null param leaves the current login mode unchanged.
        if (_param == null)
            return;

        MainParam tempCast = (MainParam)_param;
        MLog.Log(LOG_LEVEL.LEVEL1, "Type of param: " + tempCast.type.ToString());

        // 1. type == tempCast.type USB 인경우 Return
        // 2. type이 다르 경우 mainparam에 셋팅후 데이터 읽어서 처리.
        if (tempCast.type == LOGIN_STATETYPE.LOGIN_USB && m_mainParam != null && m_mainParam.type == LOGIN_STATETYPE.LOGIN_USB)
            return;
        // A repeated USB param while already in USB mode has returned above, so a second
        // KeylokUsbCheck is not started; any type other than USB or local server falls back to
        // ID/password.
        m_mainParam = tempCast;
        if (m_mainParam.type == LOGIN_STATETYPE.LOGIN_USB)
        {
            UsbSet();
        }
        else if (m_mainParam.type == LOGIN_STATETYPE.LOGIN_LOCALSERVER)
        {
            LocalServerSet();
        }
        else
        {
            IDPWSet();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Clearing both fields on disable means a reopened dialog never shows the previous
        // credentials.
        m_inputFieldID.text = string.Empty;
        m_inputFieldPW.text = string.Empty;
    }

    private void UsbSet()
    {
        LauncherManager.instance.LOGIN_STATE = LOGIN_STATETYPE.LOGIN_USB;
        m_goUSBPage.SetActive(true);
        m_goLoginPage.SetActive(false);
        StartCoroutine(KeylokUsbCheck());
    }

    private void LocalServerSet()
    {
        LauncherManager.instance.LOGIN_STATE = LOGIN_STATETYPE.LOGIN_LOCALSERVER;
        m_goUSBPage.SetActive(true);
        m_goLoginPage.SetActive(false);
        StartCoroutine(LocalServerCheck());
    }

    private IEnumerator KeylokUsbCheck()
    {
        yield return new WaitForSeconds(1.5f);
        // The check is polled every frame with no time limit, so the coroutine waits until the
        // check passes or the dialog's object is deactivated, which stops its coroutines.
        while (!LauncherManager.instance.GetKeylokCheck())
        {
            yield return null;
        }

        if (LauncherManager.CheckForInternetConnection())
        {
            var license = LauncherManager.instance.m_keylokDriverWrapper.LcsInfo;
            // The login name is built from the license serial, e.g. serial 1234 gives
            // "simusb_1234".
            string strTempName = string.Format("simusb_{0}", license.SerialNum);
            NetworkManager.Instance.RequestLogin(strTempName, "<USB_LOGIN_PASSWORD>");
        }
        else
        {
            LauncherManager.instance.KeylokUsbDataRead();
        }
    }
    private IEnumerator LocalServerCheck()
    {
        yield return new WaitForSeconds(1.5f);
        while (!LauncherManager.instance.GetLocalServerCheck())
        {
            yield return null;
        }

        // 인터넷 연결 체크
        if (LauncherManager.CheckForInternetConnection())
        {
            // The internet check is passed on as a flag, so ReadLocalServerInfo decides the online
            // or offline path.
            LauncherManager.instance.ReadLocalServerInfo(true);
        }
        else
        {
            LauncherManager.instance.ReadLocalServerInfo(false);
        }
    }

    protected override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            var id = m_inputFieldID.text;
            var pw = m_inputFieldPW.text;
            // Return submits only when both fields are filled; the early return also skips
            // base.Update for that frame.
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pw))
            {
                return;
            }
            NetworkManager.Instance.RequestLogin(id, pw);
        }

        base.Update();
    }

    private void IDPWSet()
    {
        // Shows the login page with sign-in active, as in OnClickSignIn, and hides the USB page.
        LauncherManager.instance.LOGIN_STATE = LOGIN_STATETYPE.LOGIN_IDCHECK;
        m_goUSBPage.SetActive(false);
        m_goLoginPage.SetActive(true);
        m_goLoginSignInPage.SetActive(true);
        m_goLoginSignUpPage.SetActive(false);
    }
    public override void Initialize()
    {
        base.Initialize();
    }

    //--------------------------------------  LOGIN  -------------------------------------------
    void OnClickSignIn()
    {
        m_goLoginSignInPage.SetActive(true);
        m_goLoginSignUpPage.SetActive(false);
    }

    void OnClickSignUp()
    {
        m_goLoginSignInPage.SetActive(false);
        m_goLoginSignUpPage.SetActive(true);
    }
}
