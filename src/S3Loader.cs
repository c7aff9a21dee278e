using Aws3;
using System.Collections.Generic;
using WebMsg;
using UnityEngine;
using Amazon;
using Amazon.S3.Model;
using Amazon.S3;
using Amazon.Runtime;
using Amazon.CognitoIdentity;
using static S3ServiceManager;
using System;
using System.IO;


public class S3Loader : Single.MonoSingleton<S3Loader>
{
    public S3KEY s3OneBuild;
    public S3KEY s3ScenarioRunner;

    void Start()
    {
        // AWS 초기화 및 HttpClient Option 설정
        Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
        Amazon.AWSConfigs.HttpClient = Amazon.AWSConfigs.HttpClientOption.UnityWebRequest;
    }

    public string GetDefinepath()
    {
        var Server = Single.MonoSingleton<WebNetworkManager>.instance.serverRoot;
        string strPath = "Debug";
        switch (Server)
        {
            case WebNetworkManager.SeverRoot.DevServer:
            case WebNetworkManager.SeverRoot.CustomServer:
                {
                    strPath = "Debug";
                }
                break;
            case WebNetworkManager.SeverRoot.ServiceServer:
                {
                    strPath = "Release";
                }
                break;
            case WebNetworkManager.SeverRoot.BetaServer:
                {
                    strPath = "Stage";
                }
                break;
        }
        return strPath;
    }
    public List<S3Object> m_ListReleaseVersions = new List<S3Object>();
    public List<S3Object> m_ListBundleList = new List<S3Object>();
    public List<S3Object> m_ListScenarioList = new List<S3Object>();
    public List<S3Object> m_ListMgeoViewerList = new List<S3Object>();
    public List<S3Object> m_ListMgeoDataList = new List<S3Object>();
    public List<S3Object> m_ListScenarioRunner = new List<S3Object>();
    public List<S3Object> m_CheckVersionScenarioRunner = new List<S3Object>();
    public List<string> m_ServertoVersionScenarioRunner = new List<string>();

    public void GetScenarioRunnderList()
    {
        var Server = Single.MonoSingleton<WebNetworkManager>.instance.serverRoot;
        string strPath = "develop";

        switch (Server)
        {
            case WebNetworkManager.SeverRoot.DevServer:
            case WebNetworkManager.SeverRoot.CustomServer:
                {
                    strPath = "develop";
                }
                break;
            case WebNetworkManager.SeverRoot.ServiceServer:
                {
                    strPath = "release";
                }
                break;
            case WebNetworkManager.SeverRoot.BetaServer:
                {
                    strPath = "beta";
                }
                break;
        }

        string definePlatform = "windows";

#if UNITY_STANDALONE_LINUX
        definePlatform = "linux";
#elif UNITY_STANDALONE_WIN
        definePlatform = "windows";
#endif
        var request = new ListObjectsRequest()
        {
            BucketName = s3ScenarioRunner.S3BucketName,
            Prefix = "scenario_runner/" + strPath + "/" + definePlatform + "/"
        };

        m_ListScenarioRunner.Clear();

        s3ScenarioRunner.Client.ListObjectsAsync(request, (scenariorunner) =>
        {
            // no exception
            if (scenariorunner.Exception == null)
            {
                scenariorunner.Response.S3Objects.ForEach(s3Object =>
                {
                    if (s3Object.Key.Contains(".zip"))
                    {
                        m_ListScenarioRunner.Add(s3Object);
                    }
                });
            }
        });
    }

    public void FindVersion(List<string> VersionList)
    {
        m_CheckVersionScenarioRunner.Clear();
        m_ServertoVersionScenarioRunner.Clear();

        for (int i = 0; i < VersionList.Count; ++i)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, "Scenario Runner Version : " + VersionList[i]);
            m_ServertoVersionScenarioRunner.Add(VersionList[i]);

            MLog.Log(LOG_LEVEL.LEVEL3, "Count of list scenario runner: " + m_ListScenarioRunner.Count.ToString());
            var version = m_ListScenarioRunner.Find(X => X.Key.Contains(VersionList[i]));
            if (version != null)
                m_CheckVersionScenarioRunner.Add(version);
        }
    }

    public void GetaMgeoList()
    {
        string strDebugRelease = GetDefinepath();
        string strWinLin = "win";
#if UNITY_STANDALONE_LINUX
        strWinLin = "Lin";
#elif UNITY_STANDALONE_WIN
        strWinLin = "win";
#endif

        m_ListMgeoViewerList.Clear();

        var request = new ListObjectsRequest()
        {
            BucketName = s3OneBuild.S3BucketName,
            Prefix = "mgeo_mscenario_editor/mgeo_viewer/" + strDebugRelease + "/",
        };

        // List objects
        s3OneBuild.Client.ListObjectsAsync(request, (res) =>
        {
            // no exception
            if (res.Exception == null)
            {
                res.Response.S3Objects.ForEach(MgeoViewer =>
                {
                    if (MgeoViewer.Key.Contains(strWinLin))
                    {
                        m_ListMgeoViewerList.Add(MgeoViewer);
                    }
                });
            }
        });
    }

    public void GetMgeoDataList(string strSelectVersion)
    {
        string strDebugRelease = GetDefinepath();

        m_ListMgeoDataList.Clear();

        var request = new ListObjectsRequest()
        {
            BucketName = s3OneBuild.S3BucketName,
            Prefix = "mgeo_mscenario_editor/mgeo_viewer/mgeodata/" + strDebugRelease + "/" + strSelectVersion + "/",
        };

        // List objects
        s3OneBuild.Client.ListObjectsAsync(request, (res) =>
        {
            // no exception
            if (res.Exception == null)
            {
                res.Response.S3Objects.ForEach(s3Object =>
                {
                    if (s3Object.Key.Contains(".zip"))
                    {
                        m_ListMgeoDataList.Add(s3Object);
                    }
                });
            }
        });
    }

    void RequestListObjectsAsync(ListObjectsRequest req, bool isNewBundle, System.Action<bool> action = null)
    {
        string strDebugRelease = GetDefinepath();

        string strWinLin = "win";

#if UNITY_STANDALONE_LINUX
        strWinLin = "lin";
#elif UNITY_STANDALONE_WIN
        strWinLin = "win";
#endif
        s3OneBuild.Client.ListObjectsAsync(req, (res) =>
        {
            var request = res.Request;
            var response = res.Response;
            if (res.Exception != null)
            {
                Debug.Log(string.Format("Exception occurred while requestion bundle list: {0}", res.Exception));
                action?.Invoke(isNewBundle);
                return;
            }

            foreach (S3Object e in response.S3Objects)
            {
                string fileName = e.Key;
                if (fileName.Contains("Bundle") && fileName.Contains(strDebugRelease) && fileName.Contains(strWinLin))
                {
                    m_ListBundleList.Add(e);
                }
            }

            if (isNewBundle && m_ListBundleList.Count == 0)
            {
                req = new ListObjectsRequest()
                {
                    BucketName = s3OneBuild.S3BucketName,
                    Prefix = "Asset/Bundle/" + strDebugRelease + "/" + strWinLin
                };
                RequestListObjectsAsync(req, false, action);
                return;
            }

            if (m_ListBundleList.Count > 0 && response.IsTruncated)
            {
                request.Marker = response.NextMarker;
                RequestListObjectsAsync(request, isNewBundle, action);
                return;
            }

            action?.Invoke(isNewBundle);
        });
    }

    public void GetBundleList(string strSelectVersion, System.Action<bool> action = null)
    {
        string strDebugRelease = GetDefinepath();

        string strWinLin = "win";
#if UNITY_STANDALONE_LINUX
        strWinLin = "lin";
#elif UNITY_STANDALONE_WIN
        strWinLin = "win";
#endif

        m_ListBundleList.Clear();

        var request = new ListObjectsRequest()
        {
            BucketName = s3OneBuild.S3BucketName,
            Prefix = "Asset/Bundle/" + strDebugRelease + "/" + strSelectVersion + "/" + strWinLin
        };
        RequestListObjectsAsync(request, true, action);
    }

    void GetObjects(ListObjectsV2Request request, System.Action action = null)
    {
        string strDebugRelease = GetDefinepath();

        string strWinLin = "Window";
#if UNITY_STANDALONE_LINUX
        strWinLin = "Linux";
#elif UNITY_STANDALONE_WIN
        strWinLin = "Window";
#endif

        s3OneBuild.Client.ListObjectsV2Async(request, (simulatorObject) =>
        {
            // no exception
            if (simulatorObject.Exception == null)
            {
                foreach (S3Object tempObject in simulatorObject.Response.S3Objects)
                {
                    // Usb 버전처리
                    // Usb 버전에서는 배포 플랫폼 넘버 읽어온다.
                    // 하지만, 자동 업데이트 체크에서는 배포 플랫폼 넘버 x
                    // PlatformName을 읽어와서 Win_ Or Linux_ 값을 같이 체크
                    bool ischeckwinlin = false;
                    ischeckwinlin = !string.IsNullOrEmpty(LauncherManager.instance.PlatformName);

                    if (tempObject.Key.Contains("Simulator"))
                    {
                        if (!ischeckwinlin || tempObject.Key.Contains(LauncherManager.instance.PlatformName))
                        {
                            // Usb 버전에서는 배포 플랫폼 넘버 읽어온다.
                            // 하지만, 자동 업데이트 체크에서는 배포 플랫폼 넘버 x
                            // 2가지를 체크하기 위해 강제 _를 찾아서 3개 이상이면 Usb 설치 버전으로 인식

                            if (ischeckwinlin || tempObject.Key.Split('_').Length <= 3)
                            {
                                if (tempObject.Key.Contains(strDebugRelease) && tempObject.Key.Contains(strWinLin))
                                {
                                    m_ListReleaseVersions.Add(tempObject);
                                }
                            }
                        }
                    }
                }

                if (simulatorObject.Response.IsTruncated)
                {
                    request.ContinuationToken = simulatorObject.Response.NextContinuationToken;
                    GetObjects(request, action);
                }
                else
                {
                    MLog.Log(LOG_LEVEL.LEVEL0, string.Format("[S3] m_ListReleaseVersions {0}", m_ListReleaseVersions.Count));
                    if (action != null)
                        action();

                }
            }
            else if (action != null)
            {
                action();
            }
        });
    }
    public void GetObjects(System.Action action = null)
    {
        string strDebugRelease = GetDefinepath(); 

        string strDownLoadPath = "Asset/Simulator/";
        strDownLoadPath = strDownLoadPath + strDebugRelease;

        var request = new ListObjectsV2Request()
        {
            BucketName = s3OneBuild.S3BucketName,
            Prefix = strDownLoadPath
        };
        m_ListReleaseVersions.Clear();
        m_ListBundleList.Clear();
        // Iteratively fetch keys for all the objects inside the root path
        GetObjects(request, action);

        // MgeoViewer
        GetaMgeoList();

        // ScenarioRunner
        GetScenarioRunnderList();

    }

    public void GetScenarioObjects()
    {
        var request = new ListObjectsRequest()
        {
            BucketName = s3OneBuild.S3BucketName,
            Prefix = "SOLVOTIXDefault/"
        };

        m_ListScenarioList.Clear();

        s3OneBuild.Client.ListObjectsAsync(request, (simulatorObject) =>
        {
            // no exception
            if (simulatorObject.Exception == null)
            {
                foreach (S3Object tempObject in simulatorObject.Response.S3Objects) 
                {
                    m_ListScenarioList.Add(tempObject);   
                }
            }
        });
    }

    public void UPLoadScenario(string m_fileName, FileStream m_stream)
    {
        var request = new PutObjectRequest()
        {
            BucketName = s3OneBuild.S3BucketName,
            Key = m_fileName,
            InputStream = m_stream,
            CannedACL = S3CannedACL.PublicRead
        };

        s3OneBuild.Client.PutObjectAsync(request, (simulatorObject) =>
        {
            if (simulatorObject.Exception != null)
            {
                MainUIManager.instance.NoticeAlarm("Upload failed : " + m_fileName);
            }
        });
    }

}
