using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
using uTools;
using WebMsg;
using Amazon.S3.Model;
using System.Linq;

public class UISimulator : Dialog
{
    public class SimulatorParam : Param
    {
        public S3Object m_s3Object;
        public string strVersion;
        public SimulatorParam(S3Object _s3Object, string _strVersion)
        {
            strVersion = _strVersion;
            m_s3Object = _s3Object;
        }
    }
    public class SimulatorParam_Control : Param
    {
        public UIControl_Type iControl_Type;
        public S3Object m_s3Object;
        public string strVersion;
        public SimulatorParam_Control(UIControl_Type uIControl_Type)
        {
            iControl_Type = uIControl_Type;
        }
        public SimulatorParam_Control(UIControl_Type uIControl_Type, S3Object _s3Object)
        {
            iControl_Type = uIControl_Type;
            m_s3Object = _s3Object;
            strVersion = Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(m_s3Object);
        }
        public SimulatorParam_Control(UIControl_Type uIControl_Type, string _strVerision)
        {
            iControl_Type = uIControl_Type;
            strVersion = _strVerision;
        }
    }
    public class SimulatorInvokeParam : Param
    {
        public string strInvokeMethod;
        public SimulatorInvokeParam(string _strInvokeMethod)
        {
            strInvokeMethod = _strInvokeMethod;
        }
    }
    public class SimulatorParam_EnableMesh : Param
    {
        public SimulatorParam_EnableMesh()
        {

        }
    }
    public class SimulatorParam_PlaySimulator : Param
    {
        public bool m_bIsPlay;

        public SimulatorParam_PlaySimulator(bool _bIsPlay)
        {
            m_bIsPlay = _bIsPlay;
        }
    }

    #region Inspector
    public Image m_imgLogoSize;
    public GameObject m_goExpanstionInfo;
    public GameObject m_goReductionInfo;
    public SolvotixUIButton m_BtnExpande;
    public SolvotixUIButton m_BtnReduction;
    public Button m_BtnRefresh;
    [SerializeField]
    GameObject m_goRefreshImage;
    [SerializeField]
    TweenRotation m_tweenRotation;

    public GameObject m_goNotice;
    public GameObject m_goPackageList;
    public GameObject m_goSelectVersion;
    public GameObject m_goBlock;

    public Transform m_trOldReleaseVersionContent;
    public Transform m_trInstallReleaseVersionContent;

    public NoticePage m_noticePage;
    public SimulatorPackageTap m_SimulatorPackagePage;
    public GameObject m_goRunning;
    public SolvotixUIButton m_BtnStart;
    public SolvotixUIButton m_BtnInstall;
    public SolvotixUIButton m_BtnDelete;

    public SolvotixUIButton m_BtnScenarioUpload;
    public SolvotixUIButton m_BtnScenarioRunnerInstall;
    public SolvotixUIButton m_BtnScenarioRunnerStart;

    public Slider m_StateProgress;
    public Text m_txProgress;
    public Text m_teSTATE;
    public Text m_txUserID;

    public SolvotixUIToggle m_toggleNotice;
    public SolvotixUIToggle m_togglePackgeList;
    [SerializeField]
    SolvotixUIButton m_BtnLogout;
    [SerializeField]
    SolvotixUIButton m_BtnChangeUserInfo;
    [SerializeField]
    Text m_presetName;

    [SerializeField] private List<VersionItem> m_OldVersionItem = new List<VersionItem>();
    [SerializeField] private List<VersionItem> m_InstallVersionItem = new List<VersionItem>();

    [SerializeField]
    MeshCollider m_mcNoteBrowser;
    [SerializeField]
    Browser m_browser;
    [SerializeField]
    VersionItem m_OrigineVersionItem;
    [SerializeField]
    VersionItem m_ReleaseItem;
    #endregion // Inspector

    SimulatorParam m_SelectParam = null;

    private LAUNCHER_TAP CurrLAUNCHER_TAP = LAUNCHER_TAP.Simulator;
    private EXPANSION_TAP CurrEXPANSION_TAP = EXPANSION_TAP.Notice;
    private bool UsbMode = false;
    public bool StartDimmd = false;
    private bool installing = false;
    protected override void Awake()
    {
        base.Awake();

        m_BtnStart.onClick.AddListener(() =>
        {
            OnClickBtnStart();
        });
        m_BtnInstall.onClick.AddListener(() =>
        {
            OnClickBtnDownload();
        });
        m_BtnDelete.onClick.AddListener(() =>
        {
            OnClickBtnDelete();
        });
        m_toggleNotice.onValueChanged.AddListener((bool value) =>
        {
            OnClicktoggleExpansionTap(EXPANSION_TAP.Notice);
        });
        m_togglePackgeList.onValueChanged.AddListener((bool value) =>
        {
            OnClicktoggleExpansionTap(EXPANSION_TAP.PackageList);
        });
        m_BtnChangeUserInfo.onClick.AddListener(() =>
        {
            OnClickBtnChangeUserInfo();
        });
        m_BtnExpande.onClick.AddListener(() =>
        {
            OnClickBtnExpand();
        });
        m_BtnReduction.onClick.AddListener(() =>
        {
            OnClickBtnExpand();
        });
        m_BtnScenarioUpload.onClick.AddListener(() =>
        {
            OnClickUpload();
        });
        m_imgLogoSize.SetNativeSize();

        m_mcNoteBrowser.gameObject.SetActive(true);
        m_BtnRefresh.onClick.AddListener(() =>
        {
            OnClickRefresh();
        });

        m_BtnScenarioRunnerInstall.onClick.AddListener(() =>
        {
            OnClickScnerioRunnerDown();
        });

        m_BtnScenarioRunnerStart.onClick.AddListener(() =>
        {
            OnClickScnerioRunnerStart();
        });

        m_BtnLogout.onClick.AddListener(() =>
        {
            OnClickBtnLogout();
        });
    }

    void OnClickScnerioRunnerDown()
    {
        Single.MonoSingleton<LauncherManager>.instance.DownScenarioRunner(Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner);
    }
    void OnClickScnerioRunnerStart()
    {
        string ScenarioPath = Application.dataPath + "/ScenarioRunner/";
        string strFileFullName = string.Empty;
        // 로컬 서버가 아니면 S3 리스트 체크
        if (!Single.MonoSingleton<WebNetworkManager>.instance.m_loaclServer)
        {
            if (Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner.Count > 0)
            {
                S3Object mgeoS3Object = Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner.First();
                if (mgeoS3Object == null)
                {
                    MLog.Log(LOG_LEVEL.LEVEL4, "Scenario is null!!");
                    return;
                }
                string[] strKeySplite = mgeoS3Object.Key.Split('/');
                strFileFullName = strKeySplite[strKeySplite.Length - 1];
            }
            else
            {
                MLog.Log(LOG_LEVEL.LEVEL4, "Check version scenario runner is null!!");
                m_BtnScenarioRunnerInstall.gameObject.SetActive(false);
                m_BtnScenarioRunnerStart.gameObject.SetActive(false);
                return;
            }
        }
        else  // 로컬 서버라면...
        {
            if (Single.MonoSingleton<S3Loader>.instance.m_ServertoVersionScenarioRunner.Count > 0)
            {
                strFileFullName = Single.MonoSingleton<S3Loader>.instance.m_ServertoVersionScenarioRunner.First();
            }
        }
        
        if (string.IsNullOrEmpty(strFileFullName))
        {
            MLog.Log(LOG_LEVEL.LEVEL4, "Scenario is null!!");
            return;
        }
        string strFileName = Path.GetFileNameWithoutExtension(strFileFullName);

        ScenarioPath += strFileName;
        if(!Directory.Exists(ScenarioPath))
        {
            return;
        }

        string strScenarioRunnderName = string.Empty;
        string strScenarioRunnderPath = string.Empty;

        strScenarioRunnderName = "/program/Scenario Runner";
        strScenarioRunnderPath = Application.dataPath + "/ScenarioRunner/" + strFileName + strScenarioRunnderName;
        if (!File.Exists(strScenarioRunnderPath))
        {
            strScenarioRunnderName = "/program/scenario runner";
            strScenarioRunnderPath = Application.dataPath + "/ScenarioRunner/" + strFileName + strScenarioRunnderName;
        }

        DirectoryInfo runnerDir = new DirectoryInfo(ScenarioPath);
        FileInfo[] runnerFile = runnerDir.GetFiles();

        if (new FileInfo(strScenarioRunnderPath).Exists)
        {
            Single.MonoSingleton<LauncherManager>.instance.ProcessStart(strScenarioRunnderPath, NetworkManager.Instance.userInfo.runner_key + " " + NetworkManager.Instance.userInfo.userIDX);
        }
    }

    private void OnClickRefresh()
    {
        TweenRotation.Begin(m_goRefreshImage, Vector3.zero, new Vector3(0, 0, -360), 0.5f, 0.0f);
        m_tweenRotation.style = Tweener.Style.Loop;
        m_tweenRotation.enabled = true;
        Single.MonoSingleton<LauncherManager>.instance.RefreshList();
    }

    void ListSetting(LAUNCHER_TAP lAUNCHER_TAP)
    {
        CurrLAUNCHER_TAP = lAUNCHER_TAP;

        if (lAUNCHER_TAP == LAUNCHER_TAP.Simulator)
        {
            SettingList(Single.MonoSingleton<S3Loader>.instance.m_ListReleaseVersions);
            m_browser.Url = Single.MonoSingleton<LauncherManager>.instance.m_strManualURL;
            m_toggleNotice.isOn = true;
        }
        else if (lAUNCHER_TAP == LAUNCHER_TAP.ScenarioRunner)
        {
            SettingList(Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner);
            m_toggleNotice.isOn = true;
        }

        VersionSetting();

        m_goPackageList.SetActive(false);

        if (lAUNCHER_TAP == LAUNCHER_TAP.Simulator)
        {
            bool bRunning = Single.MonoSingleton<LauncherManager>.instance.SimulatorStartCheck();
            m_goRunning.SetActive(bRunning);
        }
    }

    void DefaultScenarioSave()
    {
        DirectoryInfo d = new DirectoryInfo(Application.dataPath + "/SaveFile/Scenario/SOLVOTIXDefault/");
        if (!d.Exists)
        {
            d.Create();
        }

        foreach (S3Object s3Obejct in Single.MonoSingleton<S3Loader>.instance.m_ListScenarioList)
        {
            Single.MonoSingleton<LauncherManager>.instance.DownLoadProject(s3Obejct, (byte[] data) =>
            {
                string[] strKeySplite = s3Obejct.Key.Split('/');
                string strDirctoaryName = string.Empty;
                for (int i = 0; i < strKeySplite.Length - 1; i++)
                {
                    strDirctoaryName += strKeySplite[i] + "/";
                }

                UserOptionListDataList userOptionListDataList = null;
                string mapName = strKeySplite[1];
                if (Single.MonoSingleton<LauncherManager>.instance.m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Map, out userOptionListDataList))
                {
                    Option findop = userOptionListDataList.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2).Find(x => x.option_name.Equals(mapName));
                    if (findop == null)
                    {
                        return;
                    }
                }

                d = new DirectoryInfo(Application.dataPath + "/SaveFile/Scenario/" + strDirctoaryName);
                if (!d.Exists)
                {
                    d.Create();
                }


                File.WriteAllBytes(Application.dataPath + "/SaveFile/Scenario/" + s3Obejct.Key, data);
            });
        }
    }

    private void OnClickUpload()
    {
        String strResourcesUrl = Application.dataPath + "/SaveFile/Scenario/SOLVOTIXDefault/";

        DirectoryInfo di = new DirectoryInfo(strResourcesUrl);
        if (!di.Exists)
        {
            di.Create();
        }


        DirectoryInfo[] dirs = di.GetDirectories();

        foreach (DirectoryInfo dir in dirs)
        {
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                if (!file.Name.Contains(".meta"))
                {
                    string filefullname = file.FullName;
                    filefullname = filefullname.Replace("\\", "/");
                    filefullname = filefullname.Replace(Application.dataPath + "/SaveFile/Scenario/", "");

                    FileStream fs = new FileStream(file.FullName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
                    Single.MonoSingleton<S3Loader>.instance.UPLoadScenario(filefullname, fs);
                }
            }

            DirectoryInfo[] subdirs = dir.GetDirectories();
            foreach (DirectoryInfo subdir in subdirs)
            {
                FileInfo[] subFiles = subdir.GetFiles();
                foreach (FileInfo file in subFiles)
                {
                    if (!file.Name.Contains(".meta"))
                    {
                        string filefullname = file.FullName;
                        filefullname = filefullname.Replace("\\", "/");
                        filefullname = filefullname.Replace(Application.dataPath + "/SaveFile/Scenario/", "");
                        FileStream fs = new FileStream(file.FullName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

                        Single.MonoSingleton<S3Loader>.instance.UPLoadScenario(filefullname, fs);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 확장/축소 버튼 클릭 이벤트
    /// </summary>
    private void OnClickBtnExpand()
    {
        switch (Single.MonoSingleton<MainUIManager>.instance.uI_VIEW)
        {
            case UI_VIEW.Reduction:
                Single.MonoSingleton<MainUIManager>.instance.uI_VIEW = UI_VIEW.Expansion;
                Single.MonoSingleton<LauncherManager>.instance.ScreenResolution(1280, 720);
                break;
            case UI_VIEW.Expansion:
                Single.MonoSingleton<MainUIManager>.instance.uI_VIEW = UI_VIEW.Reduction;
                Single.MonoSingleton<LauncherManager>.instance.ScreenResolution(640, 800);
                break;
        }
        m_goExpanstionInfo.SetActive(Single.MonoSingleton<MainUIManager>.instance.uI_VIEW == UI_VIEW.Expansion);
        m_goReductionInfo.SetActive(Single.MonoSingleton<MainUIManager>.instance.uI_VIEW != UI_VIEW.Expansion);
    }

    public override void Initialize()
    {
        m_goExpanstionInfo.SetActive(Single.MonoSingleton<MainUIManager>.instance.uI_VIEW == UI_VIEW.Expansion);
        m_goReductionInfo.SetActive(Single.MonoSingleton<MainUIManager>.instance.uI_VIEW != UI_VIEW.Expansion);
        base.Initialize();
        m_StateProgress.value = 0;
        m_teSTATE.text = string.Empty;
        m_txProgress.text = string.Format("{0:F1}%", 0);
        m_BtnScenarioUpload.gameObject.SetActive(false);

        m_goNotice.SetActive(false);
        m_goPackageList.SetActive(false);
        m_goSelectVersion.SetActive(false);

        m_toggleNotice.gameObject.SetActive(true);
        m_togglePackgeList.gameObject.SetActive(true);

        m_BtnStart.gameObject.SetActive(false);
        m_BtnInstall.gameObject.SetActive(false);

        m_StateProgress.gameObject.SetActive(false);

        m_noticePage.Initialize();
        m_SimulatorPackagePage.Initialize();

        UsbMode = Single.MonoSingleton<LauncherManager>.instance.m_keylokDriverWrapper.GetKeyCheckResult();
        if (UsbMode)
        {
            m_txUserID.text = Single.MonoSingleton<LauncherManager>.instance.m_keylokDriverWrapper.LcsInfo.UserName;
        }
        else
        {
            if(!string.IsNullOrEmpty(NetworkManager.Instance.userInfo.preset_name))
            {
                m_txUserID.text = $"{NetworkManager.Instance.userInfo.userID} - {NetworkManager.Instance.userInfo.preset_name}";
            }
            else
            {
                m_txUserID.text = NetworkManager.Instance.userInfo.userID;
            }
        }

        m_BtnLogout.gameObject.SetActive(LOGIN_STATETYPE.LOGIN_USB != Single.MonoSingleton<LauncherManager>.instance.LOGIN_STATE);
        Single.MonoSingleton<S3Loader>.instance.GetScenarioObjects();
        S3OjbectList(LAUNCHER_TAP.Simulator);
        Single.MonoSingleton<LauncherManager>.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_START;
    }

    public override void Refresh()
    {
        base.Refresh();
        S3OjbectList(CurrLAUNCHER_TAP);
        CheckScenarioRunner();
        m_tweenRotation.style = Tweener.Style.Once;
    }

    void S3OjbectList(LAUNCHER_TAP lAUNCHER_TAP)
    {
        ListSetting(lAUNCHER_TAP);
        VersionSetting();
    }

    private void VersionSetting()
    {
        string strVersion = string.Empty;
        switch (CurrLAUNCHER_TAP)
        {
            case LAUNCHER_TAP.Simulator:
                strVersion = PlayerPrefs.GetString("STARTVERSION", "");
                break;
            case LAUNCHER_TAP.ScenarioRunner:
                strVersion = PlayerPrefs.GetString("MGEOVERSION", "");
                break;
        }

        SetSelectVersion(strVersion);
        if (string.IsNullOrEmpty(strVersion))
        {
            m_goSelectVersion.SetActive(true);
            m_toggleNotice.gameObject.SetActive(false);
            m_togglePackgeList.gameObject.SetActive(false);
            m_ReleaseItem.OnClickValue(true);
        }
        else
        {
            Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(strVersion);
            m_goSelectVersion.SetActive(false);
            m_toggleNotice.gameObject.SetActive(true);
            m_togglePackgeList.gameObject.SetActive(true);
        }
    }

    private void SettingList(List<S3Object> ReleaseVersionItem)
    {
        if (!LauncherManager.CheckForInternetConnection())
        {
            SetInstalledVersionList(m_trInstallReleaseVersionContent, m_InstallVersionItem);
            return;
        }
        List<S3Object> SortS3Objects = new List<S3Object>();

        System.DateTime UseDateTime = System.DateTime.ParseExact(NetworkManager.Instance.userInfo.maintenance_time, "yyyy-MM-dd HH:mm:ss", null);
        foreach (S3Object S3Object in ReleaseVersionItem)
        {
            string[] stringarray = null;
            string strTemp = Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(S3Object);

            DateTime Date = new DateTime(2000, 1, 1);
            if (CurrLAUNCHER_TAP == LAUNCHER_TAP.Simulator)
            {
                stringarray = strTemp.Split('.');
                if (stringarray.Length <= 1)
                {
                    continue;
                }

                //Release버전으로 시작하는 버전과 Alpha버전으로 시작하는 버전을 구분하기 위한 제어문
                if (!DateTime.TryParseExact(stringarray[2], "yyMMdd", null, System.Globalization.DateTimeStyles.None, out Date))
                {
                    Date = DateTime.ParseExact(stringarray[3], "yyMMdd", null);
                }
            }
            else if (CurrLAUNCHER_TAP == LAUNCHER_TAP.ScenarioRunner)
            {
                stringarray = strTemp.Split('_');
                if (stringarray.Length <= 1)
                {
                    continue;
                }

                strTemp = stringarray[2];
            }


            if (Date < UseDateTime)
            {
                SortS3Objects.Add(S3Object);
            }
        }

        SortS3Objects.Sort((v1, v2) =>
        {
            if (v1.LastModified < v2.LastModified)
                return -1;
            else
                return 1;
        });

        for (int i = 0; i < m_OldVersionItem.Count; i++)
        {
            m_OldVersionItem[i].SetToggle(string.Empty);
            m_OldVersionItem[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_InstallVersionItem.Count; i++)
        {
            m_InstallVersionItem[i].SetToggle(string.Empty);
            m_InstallVersionItem[i].gameObject.SetActive(false);
        }

        m_ReleaseItem.SetToggle(string.Empty);
        m_ReleaseItem.gameObject.SetActive(false);


        if (SortS3Objects.Count <= 0)
        {
            SetInstalledVersionList(m_trInstallReleaseVersionContent, m_InstallVersionItem);
            return;
        }

        S3Object LastS3Object = SortS3Objects.Last();
        SortS3Objects.Remove(LastS3Object);
        m_ReleaseItem.SetVersion(LastS3Object, CurrLAUNCHER_TAP);

        List<S3Object> listInstallS3Object = new List<S3Object>();
        List<S3Object> listNotInstallS3Object = new List<S3Object>();
        foreach (S3Object S3ObjectTemp in SortS3Objects)
        {
            if (Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(S3ObjectTemp))
            {
                listInstallS3Object.Add(S3ObjectTemp);
            }
            else
            {
                listNotInstallS3Object.Add(S3ObjectTemp);
            }
        }

        SetS3VersionList(listNotInstallS3Object, m_trOldReleaseVersionContent, m_OldVersionItem);
        SetInstalledVersionList(m_trInstallReleaseVersionContent, m_InstallVersionItem, listInstallS3Object, listInstallS3Object.Count);
    }


    private void SetSelectVersion(string strVersion)
    {
        m_ReleaseItem.SetToggle(strVersion);

        for (int i = 0; i < m_OldVersionItem.Count; i++)
        {
            m_OldVersionItem[i].SetToggle(strVersion);
        }

        for (int i = 0; i < m_InstallVersionItem.Count; i++)
        {
            m_InstallVersionItem[i].SetToggle(strVersion);
        }
    }

    private void SetS3VersionList(List<S3Object> versionList, Transform trContent, List<VersionItem> items, bool Alpha = false)
    {
        int nListVcount = versionList.Count;
        List<string> InstallVersionList = new List<string>();

        int count = nListVcount - items.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject Go = Instantiate(m_OrigineVersionItem.gameObject);
                Go.transform.SetParentRectEx(trContent);
                Component cmp = Go.GetComponent(typeof(VersionItem));
                items.Add((VersionItem)cmp);
            }
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        var lastIndex = versionList.Count - 1;
        for (int i = 0; i < versionList.Count; i++)
        {
            items[i].SetVersion(versionList[lastIndex - i], CurrLAUNCHER_TAP);
        }
    }

    private void SetInstalledVersionList(Transform trContent, List<VersionItem> items, List<S3Object> versionList = null, int AddCount = 0)
    {
        List<string> InstallVersionList = new List<string>();
        InstallVersionList = Single.MonoSingleton<LauncherManager>.instance.GetInstallVersion();
        int count = InstallVersionList.Count - items.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject Go = Instantiate(m_OrigineVersionItem.gameObject);
                Go.transform.SetParentRectEx(trContent);
                Component cmp = Go.GetComponent(typeof(VersionItem));
                items.Add((VersionItem)cmp);
            }
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        int x = items.Count;

        for (int i = 0; i < InstallVersionList.Count; i++)
        {
            S3Object S3Object = null;

            if (versionList != null)
            {
                S3Object = versionList.Find(X => Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(X.Key) == InstallVersionList[i]);
            }

            if (S3Object == null)
            {
                items[i].SetVersion(InstallVersionList[i]);
            }
            else
            {
                items[i].SetVersion(S3Object, CurrLAUNCHER_TAP);
            }
        }
    }

    public override void SetParam(Param _param)
    {
        if (_param == null)
        {
            return;
        }

        if (_param.GetType().Name.Equals("SimulatorInvokeParam"))
        {
            if (((SimulatorInvokeParam)_param).strInvokeMethod.Equals("CheckScenarioRunner"))
            {
                CheckScenarioRunner();
            }
            return;
        }

        PersentProgress(0);
        m_goSelectVersion.SetActive(false);
        m_toggleNotice.gameObject.SetActive(true);
        m_togglePackgeList.gameObject.SetActive(true);

        if (_param.GetType().Name.Equals("SimulatorParam"))
        {
            m_SelectParam = _param as SimulatorParam;
            CheckScenarioRunner();

            string strFullVersion = string.Empty;
            if (string.IsNullOrEmpty(m_SelectParam.strVersion))
            {
                if (m_SelectParam.m_s3Object == null)
                {
                    return;
                }

                bool bInstallCheck = false;
                if (CurrLAUNCHER_TAP == LAUNCHER_TAP.Simulator)
                {
                    Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(m_SelectParam.m_s3Object);
                    bInstallCheck = Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling;
                }
                else
                {
                    Single.MonoSingleton<LauncherManager>.instance.m_bMgeoInstalling = Single.MonoSingleton<LauncherManager>.instance.MgeoInstallCheck(m_SelectParam.m_s3Object);
                    bInstallCheck = Single.MonoSingleton<LauncherManager>.instance.m_bMgeoInstalling;
                }

                strFullVersion = Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(m_SelectParam.m_s3Object);
                MLog.Log(LOG_LEVEL.LEVEL1, "[UISimulator] Select Version : " + strFullVersion);
                NetworkManager.Instance.RequestScenarioRunnderVersion(strFullVersion + ".zip");
                strFullVersion = Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(strFullVersion);
                Single.MonoSingleton<S3Loader>.instance.GetMgeoDataList(strFullVersion);

                m_BtnStart.gameObject.SetActive(bInstallCheck);
                m_BtnDelete.gameObject.SetActive(bInstallCheck);
                m_BtnInstall.gameObject.SetActive(!bInstallCheck);
            }
            else
            {
                string strInstallFileName = string.Empty;

                strInstallFileName = string.Format("Simulator_{0}_{1}", m_SelectParam.strVersion, "Linux");
                NetworkManager.Instance.RequestScenarioRunnderVersion(strInstallFileName + ".zip");
                Single.MonoSingleton<S3Loader>.instance.GetMgeoDataList(m_SelectParam.strVersion);

                m_BtnStart.gameObject.SetActive(true);
                m_BtnDelete.gameObject.SetActive(true);
                m_BtnInstall.gameObject.SetActive(false);
            }
        }
        else if (_param.GetType().Name.Equals("SimulatorParam_EnableMesh"))
        {
            EnableMeshCollider();
        }
        else if (_param.GetType().Name.Equals("SimulatorParam_PlaySimulator"))
        {
            if (((SimulatorParam_PlaySimulator)_param).m_bIsPlay == true)
            {
                m_goRunning.SetActive(true);
            }
            else
            {
                m_goRunning.SetActive(false);
            }
        }
        else if (_param.GetType().Name.Equals("SimulatorParam_Control"))
        {
            SimulatorParam_Control param = _param as SimulatorParam_Control;
            UIControl_Type iControl_Type = param.iControl_Type;
            switch (iControl_Type)
            {
                case UIControl_Type.SELECT:
                    {
                        string strPrefsVersion = param.strVersion;

                        bool bInstallCheck = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(strPrefsVersion);

                        CONTROL_RESULT iControlResult = bInstallCheck == true ? CONTROL_RESULT.success : CONTROL_RESULT.No_simulator_installed;

                        m_ReleaseItem.m_BtnVersion.isOn = false;
                        for (int i = 0; i < m_OldVersionItem.Count; i++)
                        {
                            m_OldVersionItem[i].m_BtnVersion.isOn = false;
                        }

                        for (int i = 0; i < m_InstallVersionItem.Count; i++)
                        {
                            m_InstallVersionItem[i].m_BtnVersion.isOn = false;
                        }

                        if (m_ReleaseItem.SetToggle(strPrefsVersion))
                        {
                            Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(bInstallCheck == true ? LAUNCHER_STATUS2.VERSION_FIND.ToString() : LAUNCHER_STATUS2.SIMULATOR_INSTALL_POSSIBLE.ToString());
                            Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_SELECT.ToString(), iControlResult);
                        }

                        for (int i = 0; i < m_OldVersionItem.Count; i++)
                        {
                            if (m_OldVersionItem[i].SetToggle(strPrefsVersion))
                            {
                                Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(bInstallCheck == true ? LAUNCHER_STATUS2.VERSION_FIND.ToString() : LAUNCHER_STATUS2.SIMULATOR_INSTALL_POSSIBLE.ToString());
                                Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_SELECT.ToString(), iControlResult);
                            }
                        }

                        for (int i = 0; i < m_InstallVersionItem.Count; i++)
                        {
                            if (m_InstallVersionItem[i].SetToggle(strPrefsVersion))
                            {
                                Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(bInstallCheck == true ? LAUNCHER_STATUS2.VERSION_FIND.ToString() : LAUNCHER_STATUS2.SIMULATOR_INSTALL_POSSIBLE.ToString());
                                Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_SELECT.ToString(), iControlResult);
                            }
                        }
                    }
                    break;
                case UIControl_Type.INSTALL:
                    OnClickBtnDownload();
                    break;
                case UIControl_Type.START:
                    OnClickBtnStart();
                    break;
                case UIControl_Type.DELETE:
                    OnClickBtnDelete();
                    break;
                default:
                    break;
            }
        }
    }

    public void CheckScenarioRunner()
    {
        m_BtnScenarioRunnerInstall.gameObject.SetActive(false);
        m_BtnScenarioRunnerStart.gameObject.SetActive(false);

        string strRunnerPath = Application.dataPath + "/ScenarioRunner/";
        string strFileFullName = string.Empty;
        if (Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner.Count > 0)
        {
            S3Object mgeoS3Object = Single.MonoSingleton<S3Loader>.instance.m_CheckVersionScenarioRunner.First();
            string[] strKeySplite = mgeoS3Object.Key.Split('/');
            strFileFullName = strKeySplite[strKeySplite.Length - 1];
        }
        else if (Single.MonoSingleton<S3Loader>.instance.m_ServertoVersionScenarioRunner.Count > 0)
        {
            strFileFullName = Single.MonoSingleton<S3Loader>.instance.m_ServertoVersionScenarioRunner.First();
        }

        if (string.IsNullOrEmpty(strFileFullName))
        {
            MLog.Log(LOG_LEVEL.LEVEL3, "Not Find Scenario Runner Version");
            return;
        }

        string strFileName = Path.GetFileNameWithoutExtension(strFileFullName);

        bool bCheckInstalled = Directory.Exists(strRunnerPath + strFileName);
        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("Find Scenario Runner Version : {0}", strFileFullName));

        m_BtnScenarioRunnerInstall.gameObject.SetActive(!bCheckInstalled);
        m_BtnScenarioRunnerStart.gameObject.SetActive(bCheckInstalled);
        if (Single.MonoSingleton<LauncherManager>.instance.GetRunnerPatchState())
        {
            m_BtnScenarioRunnerInstall.gameObject.SetActive(false);
            m_BtnScenarioRunnerStart.gameObject.SetActive(bCheckInstalled);
        }
    }

    void PersentProgress(float fPersent)
    {
        m_StateProgress.value = fPersent;
        m_txProgress.text = string.Format("{0}%", (int)(fPersent * 100));
    }

    void InstallProject()
    {
        m_teSTATE.text = "INSTALLING";
        m_goBlock.SetActive(true);
        Single.MonoSingleton<LauncherManager>.instance.InstallProject(m_SelectParam.m_s3Object, InstallComplete, PersentProgress);
    }

    void InstallComplete()
    {
        m_SelectParam.strVersion = Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(m_SelectParam.m_s3Object);
        PlayerPrefs.SetString("STARTVERSION", m_SelectParam.strVersion);
        ListSetting(CurrLAUNCHER_TAP);

        Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(LAUNCHER_STATUS2.VERSION_FIND.ToString());

        m_goBlock.SetActive(false);

        bool bCheck = false;
        if (CurrLAUNCHER_TAP == LAUNCHER_TAP.Simulator)
        {
            if(m_SelectParam.m_s3Object != null)
            {
                bCheck = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(m_SelectParam.m_s3Object);
            }
            else
            {
                bCheck = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(m_SelectParam.strVersion);
            }
            Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling = bCheck;
        }
        else
        {
            bCheck = Single.MonoSingleton<LauncherManager>.instance.MgeoInstallCheck(m_SelectParam.m_s3Object);
        }

        m_BtnStart.gameObject.SetActive(bCheck);
        m_BtnDelete.gameObject.SetActive(bCheck);
        m_BtnInstall.gameObject.SetActive(!bCheck);
        m_StateProgress.gameObject.SetActive(!bCheck);

        Single.MonoSingleton<LauncherManager>.instance.LinuxPermissionSet();
    }

    private void OnClickBtnStart()
    {
        if (m_SelectParam == null)
        {
            return;
        }
        if (CurrLAUNCHER_TAP == LAUNCHER_TAP.Simulator)
        {
            if (m_SelectParam.m_s3Object == null)
            {
                string SimulatorVersion = string.Empty;
                string Platform = string.Empty;
#if UNITY_EDITOR
                Platform = "Windows";
#elif UNITY_STANDALONE_LINUX
            Platform = "Linux";
#elif UNITY_STANDALONE_WIN
            Platform = "Windows";
#endif
                SimulatorVersion = string.Format("Simulator_{0}_{1}", m_SelectParam.strVersion, Platform);
                Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(SimulatorVersion);
                SimulatorStart();
            }
            else
            {
                if (StartDimmd)
                {
                    return;
                }
                StartDimmd = true;

                string fileName = m_SelectParam.m_s3Object.Key.Split('/')[3].Split('_')[1];
                Single.MonoSingleton<LauncherManager>.instance.m_SelectInstallVersion = m_SelectParam.m_s3Object;
                Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(LAUNCHER_STATUS2.ASSET_DOWN_ING.ToString());
                Single.MonoSingleton<S3Loader>.instance.GetBundleList(fileName, BundleDownStart);
            }
        }
    }

    private void SimulatorStart()
    {
        if (!Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling || m_SelectParam == null)
        {
            Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_EXE.ToString(), CONTROL_RESULT.No_simulator_installed);
            return;
        }
        m_goBlock.SetActive(false);
        Single.MonoSingleton<SimulatorControlManager>.instance.Waitinit();

        if (CurrLAUNCHER_TAP != LAUNCHER_TAP.ScenarioRunner)
        {
            if (m_SelectParam != null)
            {
                if (LauncherManager.CheckForInternetConnection() && m_SelectParam.m_s3Object != null)
                {
                    MLog.Log(LOG_LEVEL.LEVEL2, "Exist S3Object");
                    Single.MonoSingleton<LauncherManager>.instance.ProjectStart(m_SelectParam.m_s3Object);
                }
                else
                {
                    string strProjectName = string.Empty;
                    string strPlatform = string.Empty;
#if UNITY_EDITOR
                strPlatform = "Windows";
#elif UNITY_STANDALONE_LINUX
            strPlatform = "Linux";
#elif UNITY_STANDALONE_WIN
            strPlatform = "Windows";
#endif
                    MLog.Log(LOG_LEVEL.LEVEL2, "Not Exist S3Object");
                    strProjectName = string.Format("Simulator_{0}_{1}", m_SelectParam.strVersion, strPlatform);
                    if (Single.MonoSingleton<WebNetworkManager>.instance.m_loaclServer || Single.MonoSingleton<LauncherManager>.instance.LOGIN_STATE == LOGIN_STATETYPE.LOGIN_USB)
                    {
                        Single.MonoSingleton<LauncherManager>.instance.LocalProjectStart(strProjectName);
                    }
                    else
                    {
                        Single.MonoSingleton<LauncherManager>.instance.ProjectStart(strProjectName);
                    }

                }
            }
        }
    }

    private void OnClickBtnDelete()
    {
        if (m_SelectParam == null || (m_SelectParam != null && m_SelectParam.m_s3Object == null))
        {
            if (m_SelectParam == null || string.IsNullOrEmpty(m_SelectParam.strVersion))
                return;
        }

        bool bCheck = false;

        if (CurrLAUNCHER_TAP == LAUNCHER_TAP.ScenarioRunner)
        {
            bCheck = Single.MonoSingleton<LauncherManager>.instance.MgeoInstallCheck(m_SelectParam.m_s3Object);
        }
        else
        {
            string Version = m_SelectParam.m_s3Object != null ?
                Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(
                    Single.MonoSingleton<LauncherManager>.instance.GetSimulatorVersion(m_SelectParam.m_s3Object)) :
                m_SelectParam.strVersion;
            try
            {
                Single.MonoSingleton<LauncherManager>.instance.DeleteSimulator(Version);
            }
            catch(Exception e)
            {
                MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[Simulator] Delete Simulator Error {0}\r\n[{1}]", Version, e.ToString()));
            }
            try
            {
                Single.MonoSingleton<LauncherManager>.instance.DeleteBundle(Version);
            }
            catch (Exception e)
            {
                MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[Simulator] Delete Bundle Error {0}\r\n[{1}]", Version, e.ToString()));
            }
            try
            {
                bCheck = Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(Version);
            }
            catch (Exception e)
            {
                MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[Simulator] Delete InstallCheck Error {0}\r\n[{1}]", Version, e.ToString()));
            }
        }

        ListSetting(CurrLAUNCHER_TAP);
        m_BtnStart.gameObject.SetActive(bCheck);
        m_BtnDelete.gameObject.SetActive(bCheck);
        m_BtnInstall.gameObject.SetActive(!bCheck);
        m_StateProgress.gameObject.SetActive(false);

        Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling = bCheck;
    }

    private void OnClickBtnDownload()
    {
        if (m_SelectParam == null || (m_SelectParam != null && m_SelectParam.m_s3Object == null))
        {
            Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_INSTALL.ToString(), CONTROL_RESULT.No_simulator_installed);
            return;
        }

        if (CurrLAUNCHER_TAP == LAUNCHER_TAP.ScenarioRunner)
        {
            if (m_SelectParam != null && m_SelectParam.m_s3Object != null)
            {
                if (installing)
                {
                    return;
                }
                installing = true;

                bool bCheck = Single.MonoSingleton<LauncherManager>.instance.MgeoInstallCheck(m_SelectParam.m_s3Object);
                m_BtnStart.gameObject.SetActive(bCheck);
                m_BtnDelete.gameObject.SetActive(bCheck);
                m_BtnInstall.gameObject.SetActive(!bCheck);
                m_StateProgress.gameObject.SetActive(!bCheck);

                StartCoroutine(MgeoViewerDownLoad(m_SelectParam.m_s3Object));
                return;
            }
        }
        else
        {
            if (Single.MonoSingleton<LauncherManager>.instance.SimulatorInstallCheck(m_SelectParam.m_s3Object))
            {
                Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_INSTALL.ToString(), CONTROL_RESULT.No_simulator_installed);
            }
            else
            {
                if (installing)
                {
                    return;
                }
                installing = true;

                Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(LAUNCHER_STATUS2.ASSET_DOWN_ING.ToString());

                string fileName = m_SelectParam.m_s3Object.Key.Split('/')[3].Split('_')[1];
                Single.MonoSingleton<LauncherManager>.instance.m_SelectInstallVersion = m_SelectParam.m_s3Object;
                Single.MonoSingleton<S3Loader>.instance.GetBundleList(fileName, BundleDownStart);
            }
        }
    }

    private void SimulatorInstall()
    {
        DefaultScenarioSave();
        Single.MonoSingleton<SimulatorControlManager>.instance.SetStatus(LAUNCHER_STATUS2.SIMULATOR_INTALL_ING.ToString());
        Single.MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_INSTALL.ToString(), CONTROL_RESULT.success);
        Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling = true;
        m_StateProgress.gameObject.SetActive(true);
        Single.MonoSingleton<LauncherManager>.instance.DownLoadProject(m_SelectParam.m_s3Object, PersentProgress, InstallProject);
        m_teSTATE.text = "DOWNLOAD";
        m_goBlock.SetActive(true);
    }

    IEnumerator MgeoViewerDownLoad(S3Object s3Object)
    {
        string strDownLoadURL = string.Empty;
        string strFilePath = string.Empty;
        string strFileName = string.Empty;

        strDownLoadURL = "https://simulator-bucket.example/" + m_SelectParam.m_s3Object.Key;
        string[] strKeySplite = m_SelectParam.m_s3Object.Key.Split('/');
        string versionName = strKeySplite[strKeySplite.Length - 1];
        strFileName = versionName;
        strFilePath = Application.dataPath + "/MgeoViewer/" + Single.MonoSingleton<LauncherManager>.instance.GetMgeoVersion(m_SelectParam.m_s3Object) + "/";

        DirectoryInfo d = new DirectoryInfo(Application.dataPath + "/MgeoViewer/");
        if (!d.Exists)
        {
            d.Create();
        }

        d = new DirectoryInfo(strFilePath);
        if (!d.Exists)
        {
            d.Create();
        }

        m_BtnInstall.gameObject.SetActive(false);

        yield return StartCoroutine(Single.MonoSingleton<LauncherManager>.instance.Post(strDownLoadURL, strFileName, "/MgeoViewer/", Single.MonoSingleton<LauncherManager>.instance.DownLoadPathFileSave, PersentProgress, null));
        yield return StartCoroutine(ZipHelper.UnZipFilesAsyc(Application.dataPath + "/MgeoViewer/" + strFileName, strFilePath, null, true, PersentProgress, InstallComplete));
        installing = false;
    }

    IEnumerator BundleDownloadStep(List<S3Object> _ListBundleList, string strPath)
    {
        yield return StartCoroutine(Single.MonoSingleton<LauncherManager>.instance.co_DownCldata(_ListBundleList, strPath));
        yield return StartCoroutine(BundleWait());
        installing = false;
        StartDimmd = false;
    }

    void BundleDownStart(bool NewBundleVersion)
    {
        List<S3Object> _ListBundleList = Single.MonoSingleton<S3Loader>.instance.m_ListBundleList.FindAll(x => x.Key.Contains("cldata"));

        string strPath = "/Bundle/";
        if (NewBundleVersion)
        {
            string fileName = m_SelectParam.m_s3Object.Key.Split('/')[3].Split('_')[1];

            DirectoryInfo d = new DirectoryInfo(Application.dataPath + "/Bundle/");
            if (!d.Exists)
            {
                d.Create();
            }

            d = new DirectoryInfo(Application.dataPath + "/Bundle/" + fileName + "/");
            if (!d.Exists)
            {
                d.Create();
            }

            strPath = "/Bundle/" + fileName + "/";
        }
        Single.MonoSingleton<LauncherManager>.instance.LinuxPermissionSet();
        StartCoroutine(BundleDownloadStep(_ListBundleList, strPath));
    }

    IEnumerator BundleWait()
    {
        while (Single.MonoSingleton<LauncherManager>.instance.lAUNCHER_STATE_TYPE != LAUNCHER_STATE_TYPE.LAUNCHER_START)
        {
            yield return null;
        }
        Single.MonoSingleton<SimulatorControlManager>.instance.Waitinit();

        MLog.Log(LOG_LEVEL.LEVEL3, string.Format("[Simulator] BundleWait {0}", Single.MonoSingleton<LauncherManager>.instance.lAUNCHER_STATE_TYPE));

        if (!Single.MonoSingleton<LauncherManager>.instance.m_bSimulatorInstalling)
        {
            SimulatorInstall();
        }
        else
        {
            SimulatorStart();
        }
    }

    private void OnClicktoggleExpansionTap(EXPANSION_TAP eXPANSIONTAP)
    {
        if (!LauncherManager.CheckForInternetConnection())
        {
            return;
        }

        if (eXPANSIONTAP == EXPANSION_TAP.Notice)
        {
            m_goPackageList.SetActive(false);
        }
        else if (eXPANSIONTAP == EXPANSION_TAP.PackageList)
        {
            m_goNotice.SetActive(false);
            m_goPackageList.SetActive(true);
        }
    }

    private void OnClickBtnLogout()
    {
        NetworkManager.Instance.RequestLogout();
    }

    private void OnClickBtnChangeUserInfo()
    {
        Single.MonoSingleton<MainUIManager>.instance.UIOpen(UI_TYPE.MODIFY, null);
        m_mcNoteBrowser.enabled = false;
    }

    public static bool IsLinux
    {
        get
        {
            MLog.Log(LOG_LEVEL.LEVEL1, "Os System : {0}", Environment.OSVersion.Platform);
            int p = (int)Environment.OSVersion.Platform;
            return (p == 4) || (p == 6) || (p == 128);
        }
    }

    public void EnableMeshCollider()
    {
        m_mcNoteBrowser.enabled = true;
    }
}
