using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Amazon.S3.Model;
using System;
using Newtonsoft.Json;
using Single;
using System.Runtime.InteropServices;
using System.Text;
using WebMsg;
using AssetBundles;
using System.Diagnostics;
using System.Net;
using Debug = UnityEngine.Debug;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// 컴포넌트를 관리하며
/// S3 데이타 적제 및 컨텐츠 실행을 관리함.
/// </summary>
public class LauncherManager : MonoSingleton<LauncherManager>
{
    public LAUNCHER_STATE_TYPE lAUNCHER_STATE_TYPE;
    public bool m_bSimulatorInstalling = false;
    public bool m_bMgeoInstalling = false;
    public GameObject m_goDebugConsole;
    public KeylokDriverWrapper m_keylokDriverWrapper;
    public LocalServer m_localServer;

    //S3에 있는 URL을 가져올때 사용
    const string versionURL = "https://bucket.example/Common/{0}/version.txt";
    const string versionCsvURL = "https://bucket.example/Common/{0}/optionList.csv";
    const string LauncherUpdaterURL = "https://bucket.example/Asset/LauncherUpdater/{0}/LauncherUpdater_{1}.zip";

    public const string DownLoadProjectURL = "https://bucket.example/";
    public const string DownLoadRunnderURL = "https://core.example/";
    // 로컬 데이타 경로
    const string VersionFolerPath = "/Version/"; //버젼 데이타 폴더
    const string VersionTxtPath = "/Version/version.txt"; //버젼 데이타 텍스트
    const string LauncherUpdaterFolderPath = "/LauncherUpdater"; //런쳐업데이트 폴더
    const string OptionCsvPath = "/Version/optionList.byte"; //옵션항목 데이타
    const string AccountInfoPath = "/Version/AccountInfo.byte"; //계정정보
    const string OptionCsvPathV2 = "/Version/V2optionList.byte"; //옵션항목 데이타
    const string AccountInfoPathV2 = "/Version/V2AccountInfo.byte"; //계정정보
    const string NotAutoPatchTxtPath = "/Version/NotAutoPatch.txt"; //자동패치 제외
    const string NotRunnerPatchTxtPath = "/Version/NotRunnerPatch.txt"; //자동패치 제외
    const string strAutoLoginPath = "/AutoLogin/";
    const string strAutoLoginFile = "autologin.json";
   
    public string userVersionType = string.Empty;
    public string ProjectPath = string.Empty;
    private string ID = string.Empty;
    private string PW = string.Empty;

    // S3 LauncherVersion
    public string launcherS3Ver { get; private set; } = string.Empty;

    private S3Object 
        DownloadingObject, //다운 시작한 오브젝트 
        StartObject; //실제 실행 오브젝트

    public S3Object m_SelectInstallVersion;

    public string m_strManualURL = "https://help.example/sim-standard-en/Installation.32999.html";
    public string m_strDiscordURL = "https://help.example/sim-standard-en/Installation.32999.html";

    private Action m_CompleteAction;//전체 완료 호출 이벤트

    bool m_bRefreshListRequest = false;
    //전체 옵션 인포
    public UserOptionListData m_userOptionListData = new UserOptionListData();

    //시작 컨텐츠 폴더 및 실행파일 경로
    string strStartProjectPath = string.Empty;

    //시물레이터 옵션 CSV
    List<Dictionary<string, object>> m_OptionList = new List<Dictionary<string, object>>();

    public Dictionary<OPTION_CATEGORY, List<MData>> m_dicResourceData = new Dictionary<OPTION_CATEGORY, List<MData>>();

    public string PlatformName = string.Empty;

    #region 로딩창 Package Install Test Text
    public Text tx1;
    public Text tx2;
    public Text tx3;
    public Text tx4;
    public Text tx5;
    public Text tx6;
    public Text tx7;
    #endregion

    #region Logout Evnet Action
    public System.Action OnLogoutSuccess;
    #endregion

    public void ResetOptions()
    {
        foreach (var item in m_userOptionListData.DicCategortyOption)
        {
            for (int i = 0; i < item.Value.ListCategortyOption.Count; i++)
            {
                item.Value.ListCategortyOption[i].OptionValue = 0;
            }
        }
    }

    public void SetOption(long ID, int State)
    {
        OPTION_CATEGORY category = Option.GetCategory(ID);

        UserOptionListDataList list = null;
        if (m_userOptionListData.DicCategortyOption.TryGetValue(category, out list))
        {
            Option fondListOption = list.ListCategortyOption.Find(x => x.option_id == ID);
            if (fondListOption != null)
            {
                fondListOption.OptionValue = State;
            }
        }

    }

    public void SetIDPW(string strID, string strPW)
    {
        ID = strID;
        PW = strPW;
    }

    /// <summary>
    /// 어플리케이션 종료 이벤트 이벤트 감지 해제
    /// </summary>
    void OnApplicationQuit()
    {
        LauncherManager.SingletonRelease();
    }

    /// <summary>
    /// 실행중인 프로세스 종료
    /// </summary>
    public void SimulatorProcessKill()
    {
        if (SimulatorProcess != null)
        {
            if (!SimulatorProcess.HasExited)
                SimulatorProcess.Kill();
        }
        if (MapViewerProcess != null)
        {
            if (!MapViewerProcess.HasExited)
                MapViewerProcess.Kill();
        }
        for (int i = 0; i < processList.Count; i++)
        {
            if (!processList[i].HasExited)
            {
                processList[i].Kill();
            }
        }
    }

    /// <summary>
    /// 매니저 릴리즈
    /// </summary>
    public override void Release()
    {
        if (SimulatorProcess != null)
        {
            if (!SimulatorProcess.HasExited)
                SimulatorProcess.Kill();
        }
        if (MapViewerProcess != null)
        {
            if (!MapViewerProcess.HasExited)
                MapViewerProcess.Kill();
        }
        for (int i = 0; i < processList.Count; i++)
        {
            if (!processList[i].HasExited)
            {
                processList[i].Kill();
            }
        }
        if (m_localServer != null)
        {
            m_localServer.OnDisable();
        }

        base.Release();
    }

    /// <summary>
    /// 매니저 초기화
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        if (PlayerPrefs.GetInt("UpdaterDelete", 0) == 0)
        {
            PlayerPrefs.SetInt("UpdaterDelete", 1);
            DirectoryInfo di = new DirectoryInfo(Application.dataPath + LauncherUpdaterFolderPath);
            if (di.Exists)
            {
                di.Delete(true);
            }
        }
        //프레임 조정
        Application.targetFrameRate = 30;

        //플랫폼설정 가져오기
        TextAsset platform = Resources.Load<TextAsset>("platform");
        if (platform != null)
        {
            PlatformName = platform.text;
            PlatformName = PlatformName.Trim();//불필요한 문자 제거
            if (PlatformName.Equals("default"))
            {
                PlatformName = string.Empty;
            }
            SetDisplay();
        }
        //프로젝트 경로 및 폴더 확인
        ProjectPath = Application.dataPath + "/Project/";

        //디버그 콘솔 비활성화
        m_goDebugConsole.SetActive(false);
        DirectoryInfo di2 = new DirectoryInfo(ProjectPath);
        if (!di2.Exists)
        {
            di2.Create();
        }

        //퍼미션 세팅
        LauncherManager.instance.LinuxPermissionSet();

        SimulatorControlManager.instance.m_ePLATFORM_TYPE = PLATFORM.LAUNCHER;
    }

    /// <summary>
    /// 해상도 세팅
    /// </summary>
    public void SetDisplay()
    {
        if (string.IsNullOrEmpty(PlatformName))
        {
            ScreenResolution(1280, 720);
            MainUIManager.instance.uI_VIEW = UI_VIEW.Expansion;
        }
        else
        {
            ScreenResolution(640, 800);
            MainUIManager.instance.uI_VIEW = UI_VIEW.Reduction;
        }
    }
    /// <summary>
    /// 해상도 변경
    /// </summary>
    /// <param name="Width">가로값</param>
    /// <param name="Height">세로값</param>
    public void ScreenResolution(int Width, int Height)
    {
        Screen.SetResolution(Width, Height, false);
        PlayerPrefs.SetInt("Screenmanager Resolution Height", Height);
        PlayerPrefs.SetInt("Screenmanager Resolution Width", Width);
        MainUIManager.instance.ScreenResolution(Height, Width);
    }

    /// <summary>
    /// 버젼 파일 확인
    /// </summary>
    public void VersionCheck()
    {
        //폴더 생성
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + VersionFolerPath);
        if (!di.Exists)
        {
            di.Create();
            LauncherManager.instance.LinuxPermissionSet();
        }
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_VERSION;
    }

    /// <summary>
    /// 버젼다운로드 완료후 처리
    /// </summary>
    /// <param name="data">다운로드 데이타</param>
    private void VersionCheckDown(byte[] data)
    {
        var VersionArrayInfo = Encoding.UTF8.GetString(data).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        if (VersionArrayInfo.Length > 0)
        {
            var IDArray = VersionArrayInfo[0].Split(':');
            if (IDArray.Length > 1)
            {
                launcherS3Ver = IDArray[1];
            }
        }
        File.WriteAllBytes(Application.dataPath + VersionTxtPath, data);
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_CLIENTDATA;
    }

    /// <summary>
    /// 버젼다운로드 완료후 처리
    /// </summary>
    /// <param name="data">다운로드 데이타</param>
    private void LauncherVersionCheckDown(byte[] data)
    {
        LinuxPermissionSet();
        var path = Application.dataPath + LauncherUpdaterFolderPath;
        File.WriteAllBytes(path + ".zip", data);

        DirectoryInfo di = new DirectoryInfo(path);
        if (!di.Exists)
        {
            di.Create();
        }
        LinuxPermissionSet();
        StartCoroutine(ZipHelper.UnZipFilesAsyc(path + ".zip", path + "/", null, true, null, () =>
        {
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_CLIENTDATA;
        }
        ));
    }

    /// <summary>
    /// 버젼 체크
    /// </summary>
    void VersionConfirm()
    {
        var now = System.DateTime.Now;
        var currentVersion = Application.version;
        MLog.Log(LOG_LEVEL.LEVEL0, "Current Launcherversion : " + currentVersion);
        MLog.Log(LOG_LEVEL.LEVEL0, "S3 LauncherVersion : " + launcherS3Ver);
        if (!File.Exists(Application.dataPath + NotAutoPatchTxtPath))
        {
           var WriteData =  File.CreateText(Application.dataPath + NotAutoPatchTxtPath);
            WriteData.Write(false.ToString());
            WriteData.Close();
        }
        if (!File.Exists(Application.dataPath + NotRunnerPatchTxtPath))
        {
            var WriteData = File.CreateText(Application.dataPath + NotRunnerPatchTxtPath);
            WriteData.Write(false.ToString());
            WriteData.Close();
        }
        //자동패치가 적용 됬을때 
        var strinfo = File.ReadAllLines(Application.dataPath + NotAutoPatchTxtPath);
        var Check = false;
        bool.TryParse(strinfo[0],out Check);
        if (Check==false && currentVersion.Equals(launcherS3Ver) == false)
        {
            MainUIManager.instance.UIOpen(UI_TYPE.NEWLAUNCHERDOWN);
            DirectoryInfo di = new DirectoryInfo(Application.dataPath + LauncherUpdaterFolderPath);
            if (!di.Exists)
            {
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_UPDATEDOWNLOAD;
            }
            else
            {
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_UPDATEPATCH;
                ShellExe(Application.dataPath + "/../LauncherUpdate.sh");
                StartCoroutine(StartProject());
            }
        }
        else
        {
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_OPTIONLIST;
        }
    }

    public bool GetRunnerPatchState()
    {
        var strinfo = File.ReadAllLines(Application.dataPath + NotRunnerPatchTxtPath);
        var Check = false;
        bool.TryParse(strinfo[0], out Check);
        return Check;
    }

    /// <summary>
    /// 클라이언트 설정 데이타 다운
    /// </summary>
    private void ClientDataDownload()
    {
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + "/Bundle/");
        if (!di.Exists)
        {
            di.Create();
        }
        LauncherManager.instance.LinuxPermissionSet();
        if (!CheckForInternetConnection())
        {
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_COMPLETE;
            return;
        }
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_CLIENTDATAING;
        S3Loader.instance.GetObjects(() =>
        {
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.VERSION_CONFIRM;
        });
    }

    /// <summary>
    /// 리스트 리프레쉬
    /// </summary>
    public void RefreshList()
    {
        if (m_bRefreshListRequest)
        {
            MainUIManager.instance.NoticeAlarm("Is being on Updated. Try later.");
            return;
        }

        m_bRefreshListRequest = true;
        S3Loader.instance.GetObjects(() =>
        {
            m_bRefreshListRequest = false;
            NetworkManager.Instance.VersionPresetTest(NetworkManager.Instance.userInfo.userIDX.ToString());
        });
    }
    public void DownLoadPathFileSave(byte[] data, string strName, string strPath)
    {
        try
        {
            File.WriteAllBytes(Application.dataPath + strPath + strName, data);
        }
        catch
        {
            MLog.Log(LOG_LEVEL.LEVEL4, "DownLoadPathFileSave : " + strName + " Write Error");
        }
    }

    /// <summary>
    /// 선택된 맵의 MGEO 데이타를 다운로드함
    /// </summary>
    public void co_MgeoDatadown(string strVersion)
    {
        if (!Directory.Exists(Application.dataPath + "/MgeoViewer/"))
        {
            Directory.CreateDirectory(Application.dataPath + "/MgeoViewer/");
        }
        if (!Directory.Exists(Application.dataPath + "/MgeoViewer/MgeoData"))
        {
            Directory.CreateDirectory(Application.dataPath + "/MgeoViewer/MgeoData");
        }
        if (!Directory.Exists(Application.dataPath + "/MgeoViewer/MgeoData/" + strVersion))
        {
            Directory.CreateDirectory(Application.dataPath + "/MgeoViewer/MgeoData/" + strVersion);
        }
        UserOptionListDataList list = null;
        List<Option> ListOption = new List<Option>();
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Map, out list))
        {
            ListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }

        //로드할 MGEO 수집
        List<string> listpath = new List<string>();
        foreach (S3Object item in S3Loader.instance.m_ListMgeoDataList)
        {
            var filearray = item.Key.Split('/');
            var filename = filearray[filearray.Length - 1];
            var strOptionName = filename.Split('.')[0];
            var fondListOption = ListOption.Find(x => x.option_name.Equals(strOptionName));
            if (fondListOption != null)
            {
                listpath.Add(Application.dataPath + "/MgeoViewer/MgeoData/" + strVersion + "/" + filename);
                StartCoroutine(Post(DownLoadProjectURL + item.Key, filename,
                    "/MgeoViewer/MgeoData/" + strVersion + "/", (data, name, path) =>
                {
                    DownLoadPathFileSave(data, name, path);
                    StartCoroutine(ZipHelper.UnZipFilesAsyc(Application.dataPath + "/MgeoViewer/MgeoData/" + strVersion + "/" + filename,
                        Application.dataPath + "/MgeoViewer/MgeoData/" + strVersion + "/", null, true, null, null));
                }));
            }
        }
    }

    public IEnumerator co_DownCldata(List<S3Object> _ListBundleList, string strPath = "/Bundle/")
    {
        NewBundlePath = strPath;
        foreach (S3Object item in _ListBundleList)
        {
            var SplitName = item.Key.Split('/');
            var FileName = SplitName[SplitName.Length - 1];
            var splits = FileName.Split('.');
            var VersionTXT = splits[splits.Length - 1];

            var fileinfo = new FileInfo(Application.dataPath + strPath + FileName);
            if (!fileinfo.Exists)
            {
                yield return StartCoroutine(Post(DownLoadProjectURL + item.Key, FileName,
                                                                strPath, DownLoadPathFileSave));
            }
            
        }
        LoadData(strPath);
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_CHECK;
    }

    public void DownScenarioRunner(List<S3Object> _ListBundleList)
    {
        string DataPath = Application.dataPath + "/ScenarioRunner/";
        if(!System.IO.Directory.Exists(DataPath))
        {
            System.IO.Directory.CreateDirectory(DataPath);
        }
        MainUIManager.instance.UIOpen(UI_TYPE.ASSETBUNDLEDOWN, new UIAssetBundleDownload.S3FileDownloadParam(() =>
        {
            MainUIManager.instance.UiRefresh(UI_TYPE.SIMULATOR);
            MainUIManager.instance.UIClose(UI_TYPE.ASSETBUNDLEDOWN);
            LauncherManager.instance.LinuxPermissionSet();
        }, _ListBundleList, DownLoadRunnderURL, Application.dataPath + "/ScenarioRunner/",true));
    }

    public void LoadData(string strPath)
    {
        AssetBundles.AssetBundleManager.SetSourceAssetBundleURL(Application.dataPath,strPath);
       m_dicResourceData.Clear();
        var egoVehicleDataFileName      = "EgoVehicleData";
        var functionDataFileName        = "FunctionData";
        var mapDataFileName             = "MapData";
        var networkDataFileName         = "NetworkData";
        var obstacleDataFileName        = "ObstacleData";
        var pedstrianDataFileName       = "PedstrianData";
        var surroundVehicleDataFileName = "SurroundVehicleData";
        var sensorDataFileName          = "SensorData";
        var scenarioEtcDataFileName      = "ScenarioEtcData";
        var movingObjectDataFileName     = "MovingObjectData";
       
        m_dicResourceData.Add(OPTION_CATEGORY.Map, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(mapDataFileName), OPTION_CATEGORY.Map));
        m_dicResourceData.Add(OPTION_CATEGORY.EgoVehicle, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(egoVehicleDataFileName), OPTION_CATEGORY.EgoVehicle));
        m_dicResourceData.Add(OPTION_CATEGORY.SurroundVehicle, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData( surroundVehicleDataFileName), OPTION_CATEGORY.SurroundVehicle));
        m_dicResourceData.Add(OPTION_CATEGORY.Pedestrian, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(pedstrianDataFileName), OPTION_CATEGORY.Pedestrian));
        m_dicResourceData.Add(OPTION_CATEGORY.Obstacle, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(obstacleDataFileName), OPTION_CATEGORY.Obstacle));
        m_dicResourceData.Add(OPTION_CATEGORY.Network, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(networkDataFileName), OPTION_CATEGORY.Network));
        m_dicResourceData.Add(OPTION_CATEGORY.Function, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(functionDataFileName), OPTION_CATEGORY.Function));
        m_dicResourceData.Add(OPTION_CATEGORY.Sensor, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(sensorDataFileName), OPTION_CATEGORY.Sensor));
        m_dicResourceData.Add(OPTION_CATEGORY.ScenarioEtc, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(scenarioEtcDataFileName), OPTION_CATEGORY.ScenarioEtc));
        m_dicResourceData.Add(OPTION_CATEGORY.MovingObject, MData.LoadData(AssetBundleDownloader.instance.GetLoadClientData(movingObjectDataFileName), OPTION_CATEGORY.MovingObject));
    }

    /// <summary>
    /// 버쥴 체크
    /// </summary>
    private void BundleCheck()
    {
        AssetBundleDownloader.instance.Initialize();
        if (!CheckForInternetConnection())
        {
            AssetBundleManager.Initialize();
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_COMPLETE;
            return;
        }
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_CHECKING;
        List<string> ListBundleName = new List<string>();
        foreach (S3Object item in S3Loader.instance.m_ListBundleList)
        {
            ListBundleName.Add(item.Key);
        }
        AssetBundleDownloader.instance.m_NewBundlePath = NewBundlePath;
        AssetBundleDownloader.instance.BundleVersionCheck(ListBundleName, (value) =>
        {
            if (value)
            {
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_DOWNLOAD;
            }
            else
            {
                AssetBundleManager.Initialize();
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_COMPLETE;
            }
        }
        );
    }

    private bool OptionOpenCheck(Option option)
    {
        return option.default_value == 3 ||
                                        (option.default_value == 2 && option.OptionValue < 1);
    }

    public bool CheckOptionID(int Id)
    {
        UserOptionListDataList list = null;
        List<Option> DownListOption = new List<Option>();
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Function, out list))
        {
            DownListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        return DownListOption.Find(X => X.option_id == Id) != null;
    }

    /// <summary>
    /// 옵션 설정에 따라 버틀 다운 시작
    /// </summary>
    private void BundleDownaload()
    {
        //설정창에서 기능 해상도 등등 설정후 다운 로드하게 됨으로 설치된 내용안에서 걸려 오기는 함.
        //설치 안된 버젼 실행 버틀은 그전에 체크해서 실행을 안시킴.
        UserOptionListDataList list = null;
        List<Option> DownMapListOption = new List<Option>();
        List<Option> DownEgoVehicleListOption = new List<Option>();
        List<Option> DownSurroundVehicleListOption = new List<Option>();
        List<Option> DownPedstrianListOption = new List<Option>();
        List<Option> DownObstacleListOption = new List<Option>();
        List<Option> DownMovigObjectOption = new List<Option>();
        List<Option> DownFunctionListOption = new List<Option>();
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Map, out list))
        {
            DownMapListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.EgoVehicle, out list))
        {
            DownEgoVehicleListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.SurroundVehicle, out list))
        {
            DownSurroundVehicleListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Obstacle, out list))
        {
            DownObstacleListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.MovingObject, out list))
        {
            DownMovigObjectOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Pedestrian, out list))
        {
            DownPedstrianListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Function, out list))
        {
            DownFunctionListOption = list.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0 && x.State != 2);
        }

        //Download bundle
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_CHECKING;
        List<S3BundleDownOption> DownCheck = new List<S3BundleDownOption>();

        foreach (S3Object item in S3Loader.instance.m_ListBundleList)
        {
            var SplitName = item.Key.Split('/');
            var FileName = SplitName[SplitName.Length - 1];
            var checkdown = AssetBundleDownloader.instance.m_reqDownloadList.FindIndex(x => x.Key.Contains(FileName)) != -1;
            if (checkdown)
            {
                if (item.Key.Contains("cldata") == false)
                {
                    var bundleFilenames = item.Key.Split('/');
                    var bundleFilename = bundleFilenames[bundleFilenames.Length - 1];
                    bundleFilename = bundleFilename.Split('.')[0];
                   
                    if (item.Key.Contains("scene"))
                    {
                        var op = GetCheckoptionList<MMapData>(DownMapListOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                            var ScenarioPrefabPath = bundleFilename + "mapprefab";
                            // 지정 덩치 번들파일 찾고 강재로 넣음
                            foreach (var itemBundle in S3Loader.instance.m_ListBundleList.FindAll(x => x.Key.Contains(ScenarioPrefabPath)))
                            {
                                DownCheck.Add(new S3BundleDownOption(itemBundle, op));
                            }
                            
                        }
                    }
                    else if (item.Key.Contains(".vehicle"))
                    {
                        var op = GetCheckoptionList<MEgoVehicleData>(DownEgoVehicleListOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                            continue;
                        }
                        var op2 = GetCheckoptionList<MSurroundVehicleData>(DownSurroundVehicleListOption, bundleFilename);
                        if (op2 != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op2));
                            continue;
                        }
                        if (op2 == null && op == null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, null));
                        }

                    }
                    else if (item.Key.Contains(".obstacle"))
                    {
                        var op = GetCheckoptionList<MObstacleData>(DownObstacleListOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                        }
                    }
                    else if (item.Key.Contains(".movingobject"))
                    {
                        var op = GetCheckoptionList<MMovingObjectData>(DownMovigObjectOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                        }
                    }
                    else if (item.Key.Contains(".pedestrian"))
                    {
                        var op = GetCheckoptionList<MPedestrianData>(DownPedstrianListOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                        }
                    }
                    else if (item.Key.Contains(".function"))
                    {
                        var op = GetCheckoptionList<MFunctionData>(DownFunctionListOption, bundleFilename);
                        if (op != null)
                        {
                            DownCheck.Add(new S3BundleDownOption(item, op));
                        }
                    }
                    else
                    {
                        if (bundleFilename.Contains("mapprefab"))
                        {
                            
                        }
                        else
                        {
                            DownCheck.Add(new S3BundleDownOption(item, null));
                        }
                    }
                }
            }
        }

        long Dirveremainder = Single.SystemDefines.CommonFunc.GetDirveFreeSize();

        long ItemTotalSize = 0;
        foreach (S3BundleDownOption item in DownCheck)
        {
            ItemTotalSize += item.m_Bundle.Size;
        }
        ItemTotalSize = ItemTotalSize / 1000000;
        if (Dirveremainder < ItemTotalSize)
        {
            MainUIManager.instance.NoticeAlarm(string.Format("There is not enough space to store the data {0}Mb. \n It ends after 5 seconds.", ItemTotalSize - Dirveremainder));
            //다운로드 용량마저 없는 상태임.
            StartCoroutine(LaucherQuit(ItemTotalSize, Dirveremainder));
        }
        else
        {
            lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_DOWNLOADING;
            SimulatorControlManager.instance.SetStatus(LAUNCHER_STATUS2.ASSET_DOWN_ING.ToString());
            MainUIManager.instance.UIOpen(UI_TYPE.ASSETBUNDLEDOWN, new UIAssetBundleDownload.BundleDownloadParam(OnBundleDownloadComplete, DownCheck));
        }
    }

    /// <summary>
    /// 번들 다운 없는건 지우고 bundle version txt 을 만든다.
    /// </summary>
    private void BundleFileCheck()
    {
        //매니페스트 넣어야함.
        if (AssetBundleManager.AssetBundleManifestObject == null)
        {
            return;
        }
        string[] list = AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles();
        List<string> listbundleFile = new List<string>();
        foreach (string item in list)
        {
            listbundleFile.Add(item);
            listbundleFile.Add(item + ".manifest");
        }

        UserOptionListDataList list2 = null;
        List<Option> DownMapListOption = new List<Option>();
        List<Option> DownEgoVehicleListOption = new List<Option>();
        List<Option> DownSurroundVehicleListOption = new List<Option>();
        List<Option> DownObstacleListOption = new List<Option>();
        List<Option> DownMovigObjectOption = new List<Option>();
        List<Option> DownFunctionListOption = new List<Option>();
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Map, out list2))
        {
            DownMapListOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.EgoVehicle, out list2))
        {
            DownEgoVehicleListOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.SurroundVehicle, out list2))
        {
            DownSurroundVehicleListOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Obstacle, out list2))
        {
            DownObstacleListOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.MovingObject, out list2))
        {
            DownMovigObjectOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }
        if (m_userOptionListData.DicCategortyOption.TryGetValue(OPTION_CATEGORY.Function, out list2))
        {
            DownFunctionListOption = list2.ListCategortyOption.FindAll(x => x.default_value != 3 && x.OptionValue > 0);
        }

        List<FileInfo> DeleteFileinfo = new List<FileInfo>();

        //삭제 CK
        FileInfo[] drAllFile = new DirectoryInfo(Application.dataPath + NewBundlePath).GetFiles();
        foreach (FileInfo item in drAllFile)
        {
            var fileName = item.Name;
            if (fileName.Contains("win") == true ||
                fileName.Contains("lin") == true ||
                fileName.Contains("assetversion") == true)
            {
                continue;
            }
            var opName = fileName.Split('.')[0];
            if (opName.Contains("mapprefab"))
            {
                var mapName = opName.Replace("mapprefab","");
                var op = GetCheckoptionList<MMapData>(DownMapListOption, mapName);
                if (op != null)
                {
                    continue;
                }
            }
            if (GetCheckoptionList<MMapData>(DownMapListOption, opName) == null
                && GetCheckoptionList<MEgoVehicleData>(DownEgoVehicleListOption, opName) == null
                && GetCheckoptionList<MSurroundVehicleData>(DownSurroundVehicleListOption, opName) == null
                && GetCheckoptionList<MObstacleData>(DownObstacleListOption, opName) == null
                && GetCheckoptionList<MMovingObjectData>(DownMovigObjectOption, opName) == null
                && GetCheckoptionList<MFunctionData>(DownFunctionListOption, opName) == null)
            {
                DeleteFileinfo.Add(item);
            }
        }
        foreach (var item in DeleteFileinfo)
        {
            item.Delete();
        }
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_START;
    }

    /// <summary>
    /// 버틀 다운 가능 여부 확인
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="options"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    private Option GetCheckoptionList<T>(List<Option> options, string strName) where T : MData
    {
        Option op = null;
        try
        {
            foreach (var item in options)
            {
                var data = GetData(item);
                if (data != null)
                {
                    if (((T)data).resource.ToLower().Equals(strName))
                    {
                        op = item;
                        break;
                    }
                }
            }
        }
        catch
        {
            MLog.Log(LOG_LEVEL.LEVEL4, "Not Find type {0} / {1}", typeof(T), strName);
        }
        return op;
    }

    /// <summary>
    /// 옵션 구매, 자작 맵등 런처 실행시 확인
    /// </summary>
    /// <param name="_info"></param>
    /// <returns></returns>
    public MData GetData(Option _info)
    {
        MData data = null;
        OPTION_CATEGORY enCategory = Option.GetCategory(_info.option_id);
        List<MData> listdata = null;
        if (m_dicResourceData.TryGetValue(enCategory, out listdata))
        {
            data = listdata.Find(x => x.ID == _info.option_id);
        }
        return data;
    }

    public MData GetData(long ID)
    {
        MData data = null;
        foreach (var item in m_dicResourceData)
        {
            data = item.Value.Find(x => x.ID == ID);
            if (data != null)
            {
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 버틀 다운로드 작업도중 메모리가 없을경우 강포 런처 종료
    /// </summary>
    /// <param name="BundleTotalSize"></param>
    /// <param name="FreeSize"></param>
    /// <returns></returns>
    private IEnumerator LaucherQuit(long BundleTotalSize, long FreeSize)
    {
        float time = 5.0f;
        while (time >= 0)
        {
            time -= Time.deltaTime;
            MainUIManager.instance.NoticeAlarm(string.Format("There is not enough space to store the data {0}Mb. \n It ends after {1} seconds.", BundleTotalSize - FreeSize, (int)time));
            yield return null;
        }
        Application.Quit();
    }

    /// <summary>
    /// 서버설정 및 옵션 체크
    /// 버틀 체크시 필요함.
    /// </summary>
    void OptionListConfirm()
    {
        var now = System.DateTime.Now;
        var PathAddString = string.Empty;
        //옵션 리스트 업데이트
        if (m_OptionList.Count == 0 && !File.Exists(Application.dataPath + PathAddString + OptionCsvPath))
        {
            if (m_keylokDriverWrapper.GetKeyCheckResult() == false)
            {
                //옵션 캐쉬파일이 없는 상태에서는 무조건 다운로드가 필요함
                //키락상황이 안되고 있어 막음
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_CLIENTDATA;
                PlayerPrefs.DeleteKey("Option_Version");
                MLog.Log(LOG_LEVEL.LEVEL0, "Not Find Opdion DataPath");
                return;
            }
        }

        if (m_OptionList == null || (m_OptionList != null && m_OptionList.Count == 0))
        {
            MLog.Log(LOG_LEVEL.LEVEL3, "Option List Setting");
            var strConvert = ZipHelper.ByteToString(File.ReadAllBytes(Application.dataPath + PathAddString + OptionCsvPath));
            m_OptionList = CSVReader.ReadCSV(strConvert);
        }

        foreach (Dictionary<string, object> item in m_OptionList)
        {
            Option option = new Option();
            var infoList = new Dictionary<string, object>();
            option.option_id = int.Parse(item["option_id"].ToString());
            option.option_name = item["option_name"].ToString();
            option.option_category = int.Parse(item["option_category"].ToString());
            option.default_value = int.Parse(item["default_value"].ToString());
            OPTION_CATEGORY enCategory = Option.GetCategory(option.option_id);
            if (!m_userOptionListData.DicCategortyOption.ContainsKey(enCategory))
            {
                m_userOptionListData.DicCategortyOption.Add(enCategory, new UserOptionListDataList());
            }
            m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Add(option);
        }

        var temp = System.DateTime.Now;
        MLog.Log(LOG_LEVEL.LEVEL3, "OptionListConfirm " + (temp - now).TotalSeconds.ToString() + " / " + m_OptionList.Count.ToString());

        AutoLoginCheck();
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_START;
    }

    /// <summary>
    /// 옵션 다운로드 완료후 처리
    /// </summary>
    /// <param name="data"></param>
    private void OptionListDown(byte[] data)
    {
        var strBundleInfo = ZipHelper.ByteToString(data);
        m_OptionList = CSVReader.ReadCSV(strBundleInfo);
        //메모리에는 read으로 리스트를 정리하고 다운로드 내용은 바로 바이트 파일로 바꾸어 준다
        var convertdata = ZipHelper.StringToByte(strBundleInfo);
        File.WriteAllBytes(Application.dataPath + OptionCsvPath, convertdata);
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.OPTION_CONFIRM;
    }
    static bool checkConnection = false;
    /// <summary>
    /// 인터넷 연결
    /// </summary>
    /// <returns></returns>
    public static bool CheckForInternetConnection()
    {
        try
        {
            if (LauncherManager.instance.m_localServer != null)
            {
                if (LauncherManager.instance.m_localServer.m_CheckLocalServer)
                {
                    return !LauncherManager.instance.m_localServer.m_CheckLocalServer;
                }
            }

            if (Single.MonoSingleton<WebNetworkManager>.instance.m_loaclServer)
            {
                return true;
            }

            if (checkConnection)
            {
                return checkConnection;
            }

            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead("https://www.baidu.com/"))
            {
                if (stream != null)
                {
                    checkConnection = true;
                    return true;
                }
            }

            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead("http://google.com/generate_204"))
            {
                if (stream != null)
                {
                    checkConnection = true;
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    #region 자동 로그인
    private string LKEY = CommonFunc.EncryptString("UserLicenses", "ENCRYPTION_KEY_PLACEHOLDER");
    private string LSKEY = CommonFunc.EncryptString("UserLicenseSettings", "ENCRYPTION_KEY_PLACEHOLDER");
    private void AutoLoginCheck()
    {
        if (Directory.Exists(Application.dataPath + LauncherManager.strAutoLoginPath) == true)
        {
            var files = Directory.GetFiles(Application.dataPath + LauncherManager.strAutoLoginPath);
            foreach (var item in files)
            {
                File.Delete(item);
            }
            Directory.Delete(Application.dataPath + LauncherManager.strAutoLoginPath);
        }

        if (PlayerPrefs.HasKey(LKEY) && PlayerPrefs.HasKey(LSKEY))
        {
            if (bool.TryParse(CommonFunc.DecryptString(PlayerPrefs.GetString(LKEY), "ENCRYPTION_KEY_PLACEHOLDER"), out bool temp))
            {
                if (temp)
                {
                    SystemDefines.AutoLogin login = UnityEngine.JsonUtility.FromJson<SystemDefines.AutoLogin>(CommonFunc.DecryptString(PlayerPrefs.GetString(LSKEY), "ENCRYPTION_KEY_PLACEHOLDER"));
                    NetworkManager.Instance.RequestLogin(login.ID, login.PW);
                }
            }
        }
    }

    public void AutoLoginSave(string ID, string PW)
    {
        EnableAutoLogin(false);
        PlayerPrefs.SetString(LSKEY, CommonFunc.EncryptString(JsonUtility.ToJson(new SystemDefines.AutoLogin(ID, PW)).ToString(), "ENCRYPTION_KEY_PLACEHOLDER"));
    }

    public void EnableAutoLogin(bool _enabled)
    {
        PlayerPrefs.SetString(LKEY, CommonFunc.EncryptString(_enabled.ToString(), "ENCRYPTION_KEY_PLACEHOLDER"));
    }
    #endregion

    #region 1.2 버젼체크
    /// <summary>
    /// 업데이터 상태 제어
    /// </summary>
    private void UPDATE_STATE()
    {
        var now = System.DateTime.Now;
        var userVersion = "Debug";
#if STAGE
        userVersion = "Stage";
#endif
        switch (lAUNCHER_STATE_TYPE)
        {
            case LAUNCHER_STATE_TYPE._BEGIN:
                var CheckInternet = CheckForInternetConnection();
                if(WebNetworkManager.instance.m_loaclServer)
                {
                    CheckInternet = false;
                }
                MLog.Log(LOG_LEVEL.LEVEL1, string.Format("Internet State : {0}", CheckInternet));
                if (CheckInternet)
                {
                    lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.VERSIONFILE_CHECK;
                }
                else
                {
                    lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.OPTION_CONFIRM;
                }
                break;
            case LAUNCHER_STATE_TYPE.VERSIONFILE_CHECK:
                VersionCheck();
                break;
            case LAUNCHER_STATE_TYPE.DOWNLOAD_VERSION:
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_VERSIONING;
                //S3 URL 지정후 다운로드
                var VersionUrl = string.Format(versionURL, userVersion);
                DownloadProject(VersionUrl, VersionCheckDown);
                break;
            case LAUNCHER_STATE_TYPE.DOWNLOAD_CLIENTDATA:
                //버젼 데이타 생성
                ClientDataDownload();
                break;
            case LAUNCHER_STATE_TYPE.DOWNLOAD_OPTIONLIST:
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.DOWNLOAD_OPTIONLISTING;
#region client option.system
                //S3 URL 지정후 다운로드
                var OptionUrl = string.Format(versionCsvURL, userVersion);
                DownloadProject(OptionUrl, OptionListDown);
#endregion
                break;
            case LAUNCHER_STATE_TYPE.VERSION_CONFIRM:
                VersionConfirm();
                break;
            case LAUNCHER_STATE_TYPE.LAUNCHER_UPDATEDOWNLOAD:
                //런처 간이업데이트 및 실행후 런처 끄기
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_UPDATEPATCH;
                string LauncherUpdateUrl = string.Empty;
#if UNITY_EDITOR || UNITY_STANDALONE_OSX
                //mac 추후 보완 필요
                LauncherUpdateUrl = string.Format(LauncherUpdaterURL, userVersion, "Mac");
#elif UNITY_STANDALONE_LINUX
                LauncherUpdateUrl = string.Format(LauncherUpdaterURL, userVersion, "Lin");
#else
                LauncherUpdateUrl = string.Format(LauncherUpdaterURL, userVersion, "Win");
#endif

                DownloadProject(LauncherUpdateUrl, LauncherVersionCheckDown);

                break;
            case LAUNCHER_STATE_TYPE.OPTION_CONFIRM:
                OptionListConfirm();
                break;
            case LAUNCHER_STATE_TYPE.BUNDLE_CHECK:
                BundleCheck();
                break;
            case LAUNCHER_STATE_TYPE.BUNDLE_DOWNLOAD:
                BundleDownaload();
                break;
            case LAUNCHER_STATE_TYPE.BUNDLE_COMPLETE:
                BundleFileCheck();
                break;
            case LAUNCHER_STATE_TYPE.LAUNCHER_START:
                break;
            case LAUNCHER_STATE_TYPE._END:
                break;
            default:
                break;
        }
        var temp = System.DateTime.Now;
    }
    #endregion
    /// <summary>
    /// 유니티 업데이터
    /// </summary>
    void Update()
    {
        if (lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.LAUNCHER_START)
        {
            //키락 및 로컬서버 체크
            CheckLocalServer();
#if USE_KEYLOK
            KeylokCheckOPenMain();
#endif
        }
        //업데이터 상태 제어
        UPDATE_STATE();
    }

    /// <summary>
    /// 키락 정보 읽기
    /// </summary>
    public void KeylokUsbDataRead()
    {
        var PathAddString = string.Empty;
        var FullPath = Application.dataPath + PathAddString + AccountInfoPathV2;
        var FullOldPath = Application.dataPath + PathAddString + AccountInfoPath;
        FileInfo info = new FileInfo(FullPath);
        FileInfo oldPath = new FileInfo(FullOldPath);

        if (!info.Exists && !oldPath.Exists)
        {
            MainUIManager.instance.NoticeAlarm("After initial login, you need a simulator and data to run.");
            return;
        }

        string userInfo = string.Empty;
        string m_stroptionList = string.Empty;

        if (info.Exists)
        {
            userInfo = ZipHelper.ByteToString(System.IO.File.ReadAllBytes(FullPath));
            userInfo = CommonFunc.DecryptString(userInfo, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        else if (oldPath.Exists)
        {
            userInfo = ZipHelper.ByteToString(System.IO.File.ReadAllBytes(FullOldPath));
        }

        string[] infomation = userInfo.Split('/');
        MLog.Log(LOG_LEVEL.LEVEL1, string.Format("strUserInfo : {0}", infomation[0]));
        var strinfo = infomation[0];
        var strPW = infomation[1];
        var strOption = infomation[2];
        NetworkManager.Instance.userInfo = JsonUtility.FromJson<UserInfo>(strinfo);
        UserOptionListDataList optionListDataList = JsonUtility.FromJson<UserOptionListDataList>(strOption);

        foreach (Dictionary<string, object> item in m_OptionList)
        {
            Option option = new Option();
            var infoList = new Dictionary<string, object>();
            option.option_id = int.Parse(item["option_id"].ToString());
            option.option_name = item["option_name"].ToString();
            option.option_category = int.Parse(item["option_category"].ToString());
            option.default_value = int.Parse(item["default_value"].ToString());
            OPTION_CATEGORY enCategory = Option.GetCategory(option.option_id);
            if (!m_userOptionListData.DicCategortyOption.ContainsKey(enCategory))
            {
                m_userOptionListData.DicCategortyOption.Add(enCategory, new UserOptionListDataList());
            }
            if (!m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Exists(x => x.option_id == option.option_id))
            {
                m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Add(option);
            }
        }

        //서버 데이타 동일 내용만 삽입
        foreach (Option item in optionListDataList.ListCategortyOption)
        {
            Option option = new Option();
            var infoList = new Dictionary<string, object>();
            option.option_id = item.option_id;
            option.option_name = item.option_name;
            option.option_category = item.option_category;
            option.default_value = item.default_value;
            OPTION_CATEGORY enCategory = Option.GetCategory(option.option_id);
            if (!m_userOptionListData.DicCategortyOption.ContainsKey(enCategory))
            {
                m_userOptionListData.DicCategortyOption.Add(enCategory, new UserOptionListDataList());
            }
            if (!m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Exists(x => x.option_id == option.option_id))
            {
                m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Add(option);
            }
        }

        foreach (Option item in optionListDataList.ListCategortyOption)
        {
            LauncherManager.instance.SetOption(item.option_id, item.State);
        }

        EnableAutoLogin(false);
        MainUIManager.instance.UIClose(UI_TYPE.MAIN);
        MainUIManager.instance.UIOpen(UI_TYPE.SIMULATOR);
    }

    public void ReadLocalServerInfo(bool _isNetwork)
    {
        var reval = m_localServer.Read();

        if (reval == null)
        {
            return;
        }

        if (_isNetwork)
        {
            NetworkManager.Instance.RequestLogin(reval.userId, reval.password);
        }
        else
        {
            if (NetworkManager.Instance.userInfo == null)
            {
                NetworkManager.Instance.userInfo = new UserInfo();
            }
            NetworkManager.Instance.userInfo.userID = reval.userId;
            NetworkManager.Instance.userInfo.expireTime = reval.expireTime;

            List<LocalServerOption> options = reval.optionList;

            //서버 데이타 동일 내용만 삽입
            foreach (Dictionary<string, object> item in m_OptionList)
            {
                Option option = new Option();
                option.option_id = int.Parse(item["option_id"].ToString());
                option.option_name = item["option_name"].ToString();
                option.option_category = int.Parse(item["option_category"].ToString());
                option.default_value = int.Parse(item["default_value"].ToString());
                OPTION_CATEGORY enCategory = Option.GetCategory(option.option_id);
                if (!m_userOptionListData.DicCategortyOption.ContainsKey(enCategory))
                {
                    m_userOptionListData.DicCategortyOption.Add(enCategory, new UserOptionListDataList());
                }
                if (!m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Exists(x => x.option_id == option.option_id))
                {
                    m_userOptionListData.DicCategortyOption[enCategory].ListCategortyOption.Add(option);
                }
            }
            foreach (LocalServerOption item in options)
            {
                var cate = Option.GetCategory(item.optionId);
                Option op = new Option();
                op.option_id = item.optionId;
                op.option_name = item.optionName;
                op.State = item.status;
                op.option_category = (int)cate;
                if (!m_userOptionListData.DicCategortyOption.ContainsKey(cate))
                {
                    m_userOptionListData.DicCategortyOption.Add(cate, new UserOptionListDataList());
                }
                if (!m_userOptionListData.DicCategortyOption[cate].ListCategortyOption.Exists(x => x.option_id == op.option_id))
                {
                    m_userOptionListData.DicCategortyOption[cate].ListCategortyOption.Add(op);
                }
            }
            //옵션 셋팅
            foreach (LocalServerOption item in reval.optionList)
            {
                LauncherManager.instance.SetOption(item.optionId, item.status);
            }

            //시간체크
            System.DateTime theDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            theDate = theDate.AddSeconds(reval.expireTime);
            var Check = theDate < System.DateTime.Now;
            if (Check)
            {
                MainUIManager.instance.NoticeAlarm(string.Format("Receive Error : {0}", WEB_LOGIC_ERROR_TYPE.SUBSCRIBE_EXPIRE));
            }
            else
            {
                MainUIManager.instance.UIClose(UI_TYPE.MAIN);
                MainUIManager.instance.UIOpen(UI_TYPE.SIMULATOR);
            }
        }
    }

    /// <summary>
    /// 키락 확인후 메인 화면 열기 및 경고
    /// </summary>
    private void KeylokCheckOPenMain()
    {
        if (m_keylokDriverWrapper.GetKeyCheckResult() && !MainUIManager.instance.UIOpenChecked(UI_TYPE.SIMULATOR))
        {
            if (!UsbInit)
            {
                UsbInit = true;
                MainUIManager.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_USB));
            }
        }

        if (LOGIN_STATE == LOGIN_STATETYPE.LOGIN_USB && 
            m_keylokDriverWrapper.GetFalseCount() > 100 &&!MainUIManager.instance.UIOpenChecked(UI_TYPE.WARNINGKEYLOK))
        {
            MainUIManager.instance.UIOpen(UI_TYPE.WARNINGKEYLOK, new DlgWarningKeyLock.WarningParam("License Not Detected", "Please check your computer's USB connection", 15));
        }
    }

    private void CheckLocalServer()
    {
        if (m_localServer == null)
        {
            m_localServer = new LocalServer();
            m_localServer.CheckLocalServer_StandaloneMode(false);
            m_localServer.OnStart();
        }

        if (m_localServer.m_CheckLocalServer && !MainUIManager.instance.UIOpenChecked(UI_TYPE.SIMULATOR))
        {
            if (!localServerInit)
            {
                localServerInit = true;
                MainUIManager.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_LOCALSERVER));
            }
        }

        if (LOGIN_STATE == LOGIN_STATETYPE.LOGIN_LOCALSERVER &&
            m_localServer.m_falseCount > 30 && !MainUIManager.instance.UIOpenChecked(UI_TYPE.WARNINGKEYLOK))
        {
            MainUIManager.instance.UIOpen(UI_TYPE.WARNINGKEYLOK, new DlgWarningKeyLock.WarningParam("License Not Detected", "Please check your computer's USB connection", 15));
        }
    }

    private bool UsbInit = false;
    private bool localServerInit = false;

    private void SetUSBOptionList()
    {
        UsbInit = true;
        LicenseInfo info = m_keylokDriverWrapper.LcsInfo;
        if (CommonFunc.GetUSBLicense(info.MajNum, info.MinMum) == UsbOption_SUBCATEGORY.MASTER)
        {
            foreach (var item in m_userOptionListData.DicCategortyOption)
            {
                foreach (var OptionItem in item.Value.ListCategortyOption)
                {
                    SetOption(OptionItem.option_id, 1);
                }
            }
        }
    }
#region 라이브러리 처리
    public void DownLoadProject(S3Object s3Object, Action<float> progress = null, Action CompleteAction = null)
    {
        m_CompleteAction = CompleteAction;
        DownloadingObject = s3Object;
        DownloadProject(DownLoadProjectURL + s3Object.Key, DownLoadFileSave, progress);
    }
    public void DownLoadProject(S3Object s3Object, Action<byte[]> SaveAction = null)
    {
        DownloadProject(DownLoadProjectURL + s3Object.Key, SaveAction);
    }

    private void DownLoadFileSave(byte[] data)
    {
        File.WriteAllBytes(ProjectPath + "/" + GetSimulatorVersion(DownloadingObject) + ".zip", data);
        if (m_CompleteAction != null)
        {
            m_CompleteAction();
        }
    }
    public List<string> GetInstallVersion()
    {
        List<string> listInstallVersion = new List<string>();
        DirectoryInfo info = new DirectoryInfo(ProjectPath + "Simulator/");
        if (info.Exists)
        {
            var SubDirArray = info.GetDirectories();
            foreach (DirectoryInfo item in SubDirArray)
            {
                listInstallVersion.Add(GetSimulatorVersion(item.Name));
            }
        }

        return listInstallVersion;
    }

    public void InstallProject(S3Object s3Object, Action action, Action<float> progressAction)
    {
        InstallProject(GetSimulatorVersion(s3Object), action, progressAction);
    }

    public void InstallProject(string strVersion, Action action, Action<float> progressAction)
    {
        var path = Application.dataPath + "/Project/";

        string temp_path = path;
        temp_path += strVersion;

        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists)
        {
            info.Create();
        }
        path = path + "Simulator/";
        info = new DirectoryInfo(path);
        if (!info.Exists)
        {
            info.Create();
        }
        LauncherManager.instance.LinuxPermissionSet();
        StartCoroutine(ZipHelper.UnZipFilesAsyc(temp_path + ".zip",
                                path, null, true, progressAction, action));
    }

    public void LinuxPermissionSet()
    {
        ShellExe(Application.dataPath + "/../setPermission.sh");
    }

    public void ShellExe(string strPath)
    {
        Process proc = new Process()
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = "/bin/bash",
                UseShellExecute = false,
                Arguments = "\"" + strPath + "\"",
                RedirectStandardOutput = false,
                CreateNoWindow = true
            }
        };

        proc.Start();
        proc.Dispose();
    }

    public void ProjectStart(S3Object s3Object)
    {
        StartObject = s3Object;

        if (SetStartProjectPath(GetSimulatorVersion(StartObject)))
        {

            MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_PlaySimulator(true));
            if (LauncherManager.instance.GetKeylokCheck() == false)
            {
                NetworkManager.Instance.RequestSimulatorStart(GetSimulatorVersion(StartObject));

            }
            else
            {
                SimulatorStart(GetSimulatorVersion(StartObject));
            }
        }
    }

    public void ProjectStart(string strVersion)
    {
        MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_PlaySimulator(true));
        SetStartProjectPath(strVersion);
        NetworkManager.Instance.RequestSimulatorStart(strVersion);
    }

    public void LocalProjectStart(string strVersion)
    {
        MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_PlaySimulator(true));
        SetStartProjectPath(strVersion);
        SimulatorStart(strVersion);
    }

    bool SetStartProjectPath(string strVersion)
    {
        PlayerPrefs.SetString("STARTVERSION", strVersion);
        string path = ProjectPath + "/Simulator/" + strVersion;
#if UNITY_EDITOR || UNITY_STANDALONE_OSX
        //mac 추후 보완 필요
        path = Application.dataPath + "/../Simulator/";
#endif
        DirectoryInfo di = new DirectoryInfo(path);

        //라우처는 시뮬레이터 설치여부 확인 X , 시뮬레이터 실행시키면 그때 체크
        if (!di.Exists)
        {
            SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_EXE.ToString(), CONTROL_RESULT.No_simulator_installed);
            return false;
        }

        FileInfo[] subFiles = di.GetFiles();
        for (int i = 0; i < subFiles.Length; i++)
        {
            if (subFiles[i].Name.Contains(".x86_64"))
            {
                path = subFiles[i].FullName;
                break;
            }
        }
        strStartProjectPath = path;
        return true;
    }

    public void SimulatorStart(string strVersion)
    {
        //라우처는 시뮬레이터 설치여부 확인 X , 시뮬레이터 실행시키면 그때 체크
        if (!File.Exists(strStartProjectPath))
        {
            SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_EXE.ToString(), CONTROL_RESULT.No_simulator_installed);
            return;
        }
        SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_EXE.ToString(), CONTROL_RESULT.success);
        SimulatorControlManager.instance.SendControllState();
        SaveProfile(strVersion);

        // 시뮬레이터 시작
        StartCoroutine(ProcessCheck());
    }

    public bool SimulatorStartCheck()
    {
        return SimulatorProcess != null && !SimulatorProcess.HasExited;
    }

    public bool MapviwerStartCheck()
    {
        return MapViewerProcess != null;
    }

    Process SimulatorProcess = null;
    Process MapViewerProcess = null;

    private IEnumerator ProcessCheck()
    {
        // Process가 에디터로랑 게임 화면 안 나옴.
        yield return new WaitForSeconds(0.5f);
        SimulatorControlManager.instance.Release();

        yield return new WaitForSeconds(0.5f);
        SimulatorProcess = Process.Start(strStartProjectPath);
        while (!SimulatorProcess.HasExited)
        {
            yield return null;
        }
        SimulatorControlManager.instance.SetStatus(LAUNCHER_STATUS2.SIMULATORQUITSUCCES.ToString());
        SimulatorControlManager.instance.Initialize();
        MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_PlaySimulator(false));
    }

    List<Process> processList = new List<Process>();
    public void ProcessStart(string strPath, string strKey = null)
    {
        Process process = Process.Start(strPath, strKey);
        if (process != null)
        {
            processList.Add(process);
        }
    }

    /// <summary>
    /// 시뮬레이터 실행 시점 프로파일 설정 시점
    /// </summary>
    private void SaveProfile(string strVersion)
    {
        Addition_Option addition_option = new Addition_Option();
        addition_option.bUSB = LauncherManager.instance.GetKeylokCheck();
        addition_option.Password = PW;
        if (m_keylokDriverWrapper.GetKeyCheckResult())
        {
            LicenseInfo info = m_keylokDriverWrapper.LcsInfo;
            UsbOption_SUBCATEGORY sub = CommonFunc.GetUSBLicense(info.MajNum, info.MinMum);
            addition_option.UsbOption_SUBCATEGORY = sub;
        }

        var Userinfo = JsonUtility.ToJson(NetworkManager.Instance.userInfo);
        var additionJson = JsonUtility.ToJson(addition_option);

        UserOptionListDataList userOption = new UserOptionListDataList();

        var VersionArray = GetSimulatorVersion(strVersion).Split(new char[] { '.' });
        var RunnerVersion = 3;
        if (!int.TryParse(VersionArray[1], out RunnerVersion))
        {
            if (VersionArray[2].Length > 4)
            {
                DateTime temp;
                if (DateTime.TryParseExact(VersionArray[2], "yyMMdd",
                    null,
                    System.Globalization.DateTimeStyles.None, out temp))
                {
                    if (temp.Date >= new DateTime(2022, 8, 1))
                    {
                        RunnerVersion = 4;
                    }
                    else
                    {
                        RunnerVersion = 3;
                    }
                }
                else
                {
                    RunnerVersion = 3;
                }
            }
            else
            {
                RunnerVersion = 3;
            }
        }

        foreach (var item in m_userOptionListData.DicCategortyOption)
        {
            userOption.ListCategortyOption.AddRange(item.Value.ListCategortyOption);
        }
        var optionJson = JsonUtility.ToJson(userOption);
        var AccountInfomation = Userinfo + "/" + additionJson + "/" + optionJson;
        var AccountInfomationObfuscate = string.Empty;
        var FilePath = string.Empty;
        if (RunnerVersion >3)
        {
            AccountInfomationObfuscate = CommonFunc.EncryptString(AccountInfomation, "ENCRYPTION_KEY_PLACEHOLDER");
            FilePath = AccountInfoPathV2;
        }
        else
        {
            AccountInfomationObfuscate = AccountInfomation;
            FilePath = AccountInfoPath;
        }


        var PathAddString = string.Empty;
        if (CheckForInternetConnection())
        {
            File.WriteAllBytes(Application.dataPath + PathAddString + FilePath, ZipHelper.StringToByte(AccountInfomationObfuscate));
        }

    }

    private IEnumerator StartProject()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    public void DownloadProject(string strUrl, Action<byte[]> action = null, Action<float> progress = null)
    {
        StartCoroutine(Post(strUrl, action, progress));
    }

    public IEnumerator Post(string strUrl, Action<byte[]> action = null, Action<float> progress = null)
    {
        DateTime StartTime = DateTime.Now;
        UnityWebRequest post = UnityWebRequest.Get(strUrl);
        UnityWebRequestAsyncOperation Async = post.SendWebRequest();
        yield return StartCoroutine(DownloadProgress(Async, progress));
        if (!string.IsNullOrEmpty(post.error))
        {
            MLog.Log(LOG_LEVEL.LEVEL4, post.error);
            //버전, 옵션 다운로드 실패시 캐쉬 옵션으로 진행
            if (lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.DOWNLOAD_VERSIONING || lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.DOWNLOAD_OPTIONLISTING)
            {
                lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.OPTION_CONFIRM;
            }
        }
        else
        {
            DateTime EndTime = DateTime.Now;
            tx2.text = "DownloadProject " + strUrl + (EndTime - StartTime).TotalSeconds;
            if (action != null)
            {
                action(post.downloadHandler.data);
            }
        }
        post.Dispose();
    }

    public IEnumerator Post(string strUrl, string strName, string strPath, Action<byte[], string, string> action = null, Action<float> progress = null, Action<string> actionEnd = null)
    {
        DateTime StartTime = DateTime.Now;
        UnityWebRequest post = UnityWebRequest.Get(strUrl);
        UnityWebRequestAsyncOperation Async = post.SendWebRequest();
        yield return StartCoroutine(DownloadProgress(Async, progress));
        if (!string.IsNullOrEmpty(post.error))
        {
            MLog.Log(LOG_LEVEL.LEVEL4, post.error);
        }
        else
        {
            DateTime EndTime = DateTime.Now;
            tx2.text = "DownloadProject " + strUrl + (EndTime - StartTime).TotalSeconds;
            if (action != null)
            {
                action(post.downloadHandler.data, strName, strPath);
            }
        }

        if (actionEnd != null)
        {
            actionEnd(strName);
        }
        post.Dispose();
    }

    IEnumerator DownloadProgress(UnityWebRequestAsyncOperation operation, Action<float> progress = null)
    {
        while (operation.isDone == false)
        {
            if (progress != null)
            {
                progress(operation.progress);
            }
            yield return null;
        }
    }

    public IEnumerator Postprogress(string strUrl, string strName, string strPath, Action<byte[], string, string> action = null, Action<string, float> progress = null, Action<string> actionEnd = null)
    {
        DateTime StartTime = DateTime.Now;
        UnityWebRequest post = UnityWebRequest.Get(strUrl);

        DownloadHandlerFile dlHandler = new DownloadHandlerFile(Application.dataPath + strPath + strName);
        dlHandler.removeFileOnAbort = true;
        post.downloadHandler = dlHandler;

        UnityWebRequestAsyncOperation Async = post.SendWebRequest();

        yield return StartCoroutine(DownloadProgress(Async, strName, progress));

        if (!string.IsNullOrEmpty(post.error))
        {
            MLog.Log(LOG_LEVEL.LEVEL4, post.error);
        }
        else
        {
            DateTime EndTime = DateTime.Now;
            tx2.text = "DownloadProject " + strUrl + (EndTime - StartTime).TotalSeconds;
        }

        if (actionEnd != null)
        {
            actionEnd(strName);
        }

        dlHandler.Dispose();
        post.Dispose();
    }

    IEnumerator DownloadProgress(UnityWebRequestAsyncOperation operation, string strName, Action<string, float> progress = null)
    {
        while (operation.isDone == false)
        {
            if (progress != null)
            {
                progress(strName, operation.progress);
            }
            yield return null;
        }

    }
    #endregion

    public bool SimulatorInstallCheck(S3Object Version)
    {
        string strOnlyVersion = GetSimulatorVersion(Version);
        return SimulatorInstallCheck(strOnlyVersion);
    }
    public bool SimulatorInstallCheck(string strVersion)
    {
#if UNITY_EDITOR || UNITY_STANDALONE_OSX
        //mac 추후 보완 필요
        string path = Application.dataPath + "/../Simulator/";
        DirectoryInfo info = new DirectoryInfo(path);
#else
        DirectoryInfo info = new DirectoryInfo(ProjectPath + "Simulator/" + strVersion);
        if (!info.Exists)
        {
            info = new DirectoryInfo(ProjectPath + "Simulator/" + string.Format("Simulator_{0}_Window", strVersion));
        }
        if (!info.Exists)
        {
            info = new DirectoryInfo(ProjectPath + "Simulator/" + string.Format("Simulator_{0}_Linux", strVersion));
        }
#endif
        var isInstalled = info.Exists;

        if (isInstalled)
        {
            int fileCheck = Directory.GetFiles(info.FullName, "*", SearchOption.TopDirectoryOnly).Length;
            int folderCheck = Directory.GetDirectories(info.FullName, "*", SearchOption.TopDirectoryOnly).Length;
            isInstalled &= 2 < fileCheck; // SimulatorVersion.txt 등 기본 파일이 2개 존재해야 함.
            isInstalled &= 1 < folderCheck; // Simulator_Data 등 폴더가 최소 1개 이상 존재해야 함.

            info = new DirectoryInfo(Path.Combine(info.FullName, "Simulator_Data"));
            folderCheck = 0;
            if (info.Exists)
            {
                folderCheck = Directory.GetDirectories(info.FullName, "*", SearchOption.TopDirectoryOnly).Length;
            }
            isInstalled &= 2 < folderCheck; // Simulator_Data 폴더 내에 최소 2개이상 폴더 필요.
        }
        return isInstalled;
    }

    public bool MgeoInstallCheck(S3Object Version)
    {
        string strOnlyVersion = GetMgeoVersion(Version);
        return MgeoInstallCheck(strOnlyVersion);
    }
    public bool MgeoInstallCheck(string strVersion)
    {
        DirectoryInfo info = new DirectoryInfo(Application.dataPath + "/MgeoViewer/" + strVersion);

        return info.Exists;
    }

    public bool GetKeylokCheck()
    {
        return m_keylokDriverWrapper.GetKeyCheckResult();
    }

    public bool GetLocalServerCheck()
    {
        return m_localServer.m_CheckLocalServer;
    }

    public string GetSimulatorVersion(S3Object Version)
    {
        return Version.Key.Split('/')[3].Replace(".zip", "");
    }
    public string GetSimulatorVersion(string strFullVersionName)
    {
        return strFullVersionName.Split('_')[1];
    }

    public string GetMgeoVersion(S3Object Version)
    {
        var SplitArray = Version.Key.Split('/');
        var FileArray = SplitArray[SplitArray.Length - 1];

        var SplitVersionArray = FileArray.Replace(".zip", "").Split('_');
        return SplitVersionArray[SplitVersionArray.Length - 3];
    }
    public string GetMgeoVersion(string strFullVersionName)
    {
        return strFullVersionName.Split('_')[1];
    }
#region Debug 처리
    /// <summary>
    /// 시뮬레이터 파일 삭제하기
    /// </summary>
    /// <param name="s3Object"></param>
    public void DeleteSimulator(S3Object s3Object)
    {
        var strVersion = GetSimulatorVersion(GetSimulatorVersion(s3Object));
        DeleteSimulator(strVersion);
    }
    public void DeleteBundle(S3Object s3Object)
    {
        var strVersion = GetSimulatorVersion(GetSimulatorVersion(s3Object));
        DeleteBundle(strVersion);
    }
    public void DeleteBundle(string strVersion)
    {
        DirectoryInfo deleteInfo = new DirectoryInfo(Application.dataPath + "/Bundle/" + strVersion + "/");
        if (deleteInfo.Exists)
        {
            deleteInfo.Delete(true);
        }
    }
    public void DeleteSimulator(string strVersion)
    {
        DirectoryInfo info = new DirectoryInfo(ProjectPath + "Simulator/");
        List<string> subDirectories = new List<string>();
        DirectoryInfo[] SubdirectryInfo = info.GetDirectories();
        for (int i = 0; i < SubdirectryInfo.Length; i++)
        {
            var name = SubdirectryInfo[i].Name;
            if (strVersion.Equals(GetSimulatorVersion(name)))
            {
                SubdirectryInfo[i].Delete(true);
                break;
            }
        }
    }
    public void DeleteSimulatorOldVersion()
    {

        if (CheckForInternetConnection() == false)
        {
            return;
        }
        //ServerSimulatorVersion 리스트 생성
        List<S3Object> listServerVersion = S3Loader.instance.m_ListReleaseVersions;

        List<string> listServerSimulatorVersion = new List<string>();
        for (int i = 0; i < listServerVersion.Count; i++)
        {
            listServerSimulatorVersion.Add(GetSimulatorVersion(GetSimulatorVersion(listServerVersion[i])));
        }

        DirectoryInfo info = new DirectoryInfo(ProjectPath + "Simulator/");
        if (!info.Exists)
        {
            info.Create();
        }
        List<string> listPCSimulatorVersion = new List<string>();
        DirectoryInfo[] SubdirectryInfo = info.GetDirectories();
        for (int i = 0; i < SubdirectryInfo.Length; i++)
        {
            var name = SubdirectryInfo[i].Name;
            listPCSimulatorVersion.Add(GetSimulatorVersion(name));
        }

        //비교하며 딜리트 리스트 만든다.
        List<string> deleteList = new List<string>();
        foreach (var item in listPCSimulatorVersion)
        {
            var checkint = listServerSimulatorVersion.FindIndex(x => x.Equals(item));
            if (checkint == -1)
            {
                deleteList.Add(item);
            }
        }
        //디렉토리를 전체 검색해서 이름을 답고 일치하면 삭제한다.
        List<DirectoryInfo> deletedirectryList = new List<DirectoryInfo>();
        for (int i = 0; i < SubdirectryInfo.Length; i++)
        {
            var winName = GetSimulatorVersion(SubdirectryInfo[i].Name);
            foreach (var item in deleteList)
            {
                if (winName.Equals(item))
                {
                    deletedirectryList.Add(SubdirectryInfo[i]);
                }
            }
        }
        //디렉토리 지운다.
        while (deletedirectryList.Count != 0)
        {
            var getobj = deletedirectryList[0];
            getobj.Delete(true);
            deletedirectryList.Remove(getobj);
        }
    }
#endregion
#region 입력영역
    public void WaitLogin(string ID, string PW)
    {
        StartCoroutine(co_WaitLogin(ID, PW));
    }
    private IEnumerator co_WaitLogin(string ID, string PW)
    {
        while (LauncherManager.instance.lAUNCHER_STATE_TYPE != LAUNCHER_STATE_TYPE.LAUNCHER_START)
        {
            yield return null;
        }
        NetworkManager.Instance.RequestLogin(ID, PW);
    }
    public void WaitSelect(S3Object s3Object, string strVersion = null)
    {
        StartCoroutine(co_WaitSelect(s3Object, strVersion));
    }
    private IEnumerator co_WaitSelect(S3Object s3Object, string strVersion = null)
    {
        while (LauncherManager.instance.lAUNCHER_STATE_TYPE != LAUNCHER_STATE_TYPE.LAUNCHER_START)
        {
            yield return null;
        }

        if (s3Object != null)
        {
            MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_Control(UIControl_Type.SELECT, s3Object));
        }
        else
        {
            MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam_Control(UIControl_Type.SELECT, strVersion));
        }
    }

#endregion
    public LOGIN_STATETYPE LOGIN_STATE = LOGIN_STATETYPE.LOGIN_USB;
    #region 로그아웃
    public void LogoutSuccess()
    {
        if (LOGIN_STATETYPE.LOGIN_USB == LauncherManager.instance.LOGIN_STATE)
        {
            m_keylokDriverWrapper.Reset();
        }
        SimulatorProcessKill();
        EnableAutoLogin(false);
        AutoLoginSave(GenerateString(UnityEngine.Random.Range(4, 8)), GenerateString(UnityEngine.Random.Range(4, 8)));
        MainUIManager.instance.UIClose(UI_TYPE.SIMULATOR);
        MainUIManager.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_IDCHECK));
        SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LAUNCHER_LOGOUT.ToString(), CONTROL_RESULT.success);
        ResetOptions();
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_START;
        if (OnLogoutSuccess != null)
        {
            OnLogoutSuccess();
        }
        MainUIManager.instance.UIClose(UI_TYPE.WARNINGKEYLOK);
    }
    private string GenerateString(int length)
    {
        StringBuilder sb = new StringBuilder(length);

        System.Random random = new System.Random();
        for (int i = 0; i < length; ++i)
        {
            int index = random.Next(CHARS.Length); // Length of the "CHARS" string is the upper bound of the random range
            char c = CHARS[index];
            sb.Append(c);
        }
        return sb.ToString();
    }
    private const string CHARS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    #endregion
    private List<Option> HideOption = new List<Option>();

    public string NewBundlePath = string.Empty;

    [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
    private static extern bool SetProcessDPIAware();

    private void OnBundleDownloadComplete()
    {
        AssetBundleManager.Initialize();
        AssetBundleDownloader.instance.CompleteDownSaveVersionData();
        MainUIManager.instance.UIClose(UI_TYPE.ASSETBUNDLEDOWN);
        lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.BUNDLE_COMPLETE;
    }
}
