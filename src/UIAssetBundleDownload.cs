/*
 * Downloads lists of S3 objects while driving a progress slider, a percent label, a file-name
 * label and an "n / total" counter. SetParam picks one of two flows by the parameter's type. One
 * flow downloads files one after another, with optional unzip. The other filters bundles against
 * AssetBundleDownloader's request list and runs up to MaxDownCount transfers at once. Bundle
 * transfers report back by file name through DownCheck and EndPoint, which update the shared
 * downItems list and the counters that PersentCheck polls. Each flow ends by invoking the action
 * carried in its parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Amazon.S3.Model;
using UnityEngine;
using UnityEngine.UI;


public class UIAssetBundleDownload : Dialog
{
    public Slider m_StateProgress;
    public Text m_txProgress;
    public Text m_txFileName;
    public Text m_txCount;
    private const string DownLoadProjectURL = "https://bundle-bucket.example/";

    /// <summary>
    /// MaxCount is the number of files in the current flow and CurCount how many have finished; the
    /// bundle loop ends when the two are equal.
    /// </summary>
    public int MaxCount = 0;
    public int CurCount = 1;
    /// <summary>
    /// CurDownCount counts bundle transfers started but not yet reported by EndPoint; PersentCheck
    /// starts no new one while it equals MaxDownCount, so at most five run at once.
    /// </summary>
    private int CurDownCount = 0;
    private int MaxDownCount = 5;

    public class BundleDownloadParam : Param
    {
        public System.Action action;
        public List<S3BundleDownOption> m_ListBundleList = new List<S3BundleDownOption>();

        public BundleDownloadParam(System.Action _action, List<S3BundleDownOption> _ListBundleList)
        {
            this.action = _action;
            this.m_ListBundleList = _ListBundleList;
        }
    }

    public class S3FileDownloadParam : Param
    {
        public System.Action action;
        public List<S3Object> m_DownFileList = new List<S3Object>();
        public string strS3Path = string.Empty;
        public string strDownPath = string.Empty;
        public bool Unzip;
        public S3FileDownloadParam(System.Action _action, List<S3Object> _ListBundleList, string _strS3Path, string _strDownPath, bool _Unzip = false)
        {
            this.action = _action;
            this.m_DownFileList = _ListBundleList;
            this.strS3Path = _strS3Path;
            this.strDownPath = _strDownPath;
            this.Unzip = _Unzip;
        }
    }
    private BundleDownloadParam bundleDownloadParam;
    private S3FileDownloadParam s3FileDownloadParam;
    /// <summary>
    /// Dispatch is on the exact runtime type, so _param must not be null, and every type other than
    /// BundleDownloadParam is cast to S3FileDownloadParam.
    /// </summary>
    public override void SetParam(Param _param)
    {
        if (_param.GetType() == typeof(BundleDownloadParam))
        {
            this.bundleDownloadParam = (BundleDownloadParam)_param;
            AssetBundleDownLoad();
            return;
        }

        this.s3FileDownloadParam = (S3FileDownloadParam)_param;
        S3FileDown();
    }

    public void S3FileDown()
    {
        this.MaxCount = s3FileDownloadParam.m_DownFileList.Count;
        CurCount = 0;
        StartCoroutine(co_FileDownload());
    }

    IEnumerator co_FileDownload()
    {
        // This local list hides the downItems field, so DownCheck and EndPoint never see these
        // items; progress here reaches the UI only through DownProgress.
        List<DownItem> downItems = new List<DownItem>();
        foreach (var item in s3FileDownloadParam.m_DownFileList)
        {
            string[] tempNamelist = item.Key.Split('/');
            // Only the last path segment of the key is kept as the file name, e.g. key
            // "a/b/v1.zip" gives "v1.zip".
            string keyName = tempNamelist[tempNamelist.Length - 1];
            var filename = Path.GetFileNameWithoutExtension(keyName);
            DownItem downItem = new DownItem();
            downItem.Check = false;
            downItem.strName = keyName;
            // With Unzip and strDownPath "C:/x/", the archive path becomes "C:/x/v1.zip" and it is
            // extracted into "C:/x/"; without Unzip, strDownPath stays empty and no extraction
            // follows.
            if(s3FileDownloadParam.Unzip)
            {
                downItem.strDownPath = s3FileDownloadParam.strDownPath + keyName;
                downItem.strUnzipPath = s3FileDownloadParam.strDownPath;
            }
            // The request address joins strS3Path with the full key, not the trimmed name.
            downItem.DownLoad = LauncherManager.instance.Post(s3FileDownloadParam.strS3Path + item.Key, keyName,"/ScenarioRunner/"
                , LauncherManager.instance.DownLoadPathFileSave
                , DownProgress);
            downItems.Add(downItem);
        }

        m_txCount.text = string.Format("{0} / {1}", 0, MaxCount);

        // Files are handled one at a time: each download, and its unzip when strDownPath was set,
        // completes before the next begins.
        for (int i=0;i< downItems.Count;++i)
        {
            m_txCount.text = string.Format("{0} / {1}", i+1, MaxCount);
            yield return StartCoroutine(downItems[i].DownLoad);
            if (!string.IsNullOrEmpty(downItems[i].strDownPath))
            {
                m_txFileName.text = "File Unzip ing...";
                yield return (StartCoroutine(ZipHelper.UnZipFilesAsyc(downItems[i].strDownPath, downItems[i].strUnzipPath, null,true, DownProgress)));
            }
        }
        s3FileDownloadParam.action.Invoke();
    }


    /// <summary>
    /// fPersent is a 0 to 1 fraction; the label truncates it, so 0.456 shows "45%".
    /// </summary>
    void DownProgress(float fPersent)
    {
        m_txProgress.text = string.Format("{0}%", (int)(fPersent * 100));
        m_StateProgress.value = fPersent;
    }

    public void AssetBundleDownLoad()
    {
        this.MaxCount = bundleDownloadParam.m_ListBundleList.Count;
        CurCount = 0;
        StartCoroutine(PersentCheck());
    }

    IEnumerator PersentCheck()
    {
        // MaxCount is recounted from the bundles that pass the filter, replacing the value set in
        // AssetBundleDownLoad.
        MaxCount = 0;
        foreach (var item in bundleDownloadParam.m_ListBundleList)
        {
            string[] tempNamelist = item.m_Bundle.Key.Split('/');
            string keyName = tempNamelist[tempNamelist.Length - 1]; ;

            string[] list = keyName.Split('.');
            string fileExt = list[list.Length - 1]; ;
            // Bundles are matched by the text before the first dot: "maps.unity3d" gives "maps",
            // which matches a requested key such as "maps.manifest". When the request list is
            // empty, every bundle is kept.
            string runderKey = list[0];

            if (Single.MonoSingleton<AssetBundleDownloader>.instance.m_reqDownloadList.Count != 0) 
            {
                AssetVersionData reObject = null;
                foreach (var reData in Single.MonoSingleton<AssetBundleDownloader>.instance.m_reqDownloadList)
                {
                    string reKey = reData.Key.Split('.')[0];
                    if (runderKey.Equals(reKey))
                    {
                        reObject = reData;
                        break;
                    }
                }
                if (reObject == null)
                    continue;
            }

            MaxCount++;
            DownItem downItem = new DownItem();
            downItem.Check = false;
            downItem.strName = keyName;
            downItem.DownLoad = LauncherManager.instance.Postprogress(DownLoadProjectURL + item.m_Bundle.Key, keyName, LauncherManager.instance.NewBundlePath
                , LauncherManager.instance.DownLoadPathFileSave
                , DownCheck
                , EndPoint);
            // Items go into the shared field list so that DownCheck and EndPoint can find them by
            // name.
            downItems.Add(downItem);

        }

        // If no bundle passed the filter, the loop is skipped and the action runs at once.
        var check = (MaxCount > CurCount);
        string strDownLoading = "[Downloading]";
        int loadCount = 0;
        while (check)
        {
            // The label counts finished files, e.g. 3 of 8 shows "37%", while the slider averages
            // each item's partial progress.
            float persent = (float)CurCount / (float)MaxCount;;

            m_txProgress.text = string.Format("{0}%", (int)(persent * 100));
            m_txCount.text = string.Format("{0} / {1}", CurCount, MaxCount);

            string strSplit = string.Empty;
            float fPersent = 0;
            for (int i = 0; i < downItems.Count; ++i)
            {
                // A slot freed by EndPoint lets the next unstarted item begin on a later pass, one
                // pass every 0.3 seconds.
                if (!downItems[i].Start && CurDownCount < MaxDownCount)
                {
                    downItems[i].Start = true;
                    StartCoroutine(downItems[i].DownLoad);
                    CurDownCount++;
                }

                fPersent = fPersent + downItems[i].Persent;
            }
            m_StateProgress.value = fPersent / MaxCount;

            string strText = ".";

            // loadCount cycles from 0 to 5, so the label shows one to six dots.
            for (int i = 0; i < loadCount; ++i)
            {
                strText = strText + ".";
            }
            loadCount++;
            if (loadCount > 5)
                loadCount = 0;
            m_txFileName.text = strDownLoading + strText;
            yield return new WaitForSeconds(0.3f);

            check = !(CurCount == MaxCount);
        }
        bundleDownloadParam.action.Invoke();
    }

    void DownCheck(string strName, float fPersent)
    {
        // Lookup is by file name, so only the first item with a given name is updated.
        var findIndex = downItems.FindIndex(x => x.strName.Equals(strName));
        if (findIndex != -1)
        {
            downItems[findIndex].Persent = fPersent;
        }
    }

    void EndPoint(string strName)
    {
        // A name not found is only logged and CurCount does not move, so PersentCheck keeps
        // waiting for it.
        var findIndex = downItems.FindIndex(x => x.strName.Equals(strName));
        if (findIndex != -1)
        {
            downItems[findIndex].Check = true;
            downItems[findIndex].Persent = 1;
            CurCount++;
            CurDownCount--;
            MLog.Log(LOG_LEVEL.LEVEL0, "[AssetBundleDown] Downloading Complete " + strName);
        }
        else
        {
             MLog.Log(LOG_LEVEL.LEVEL4, "[AssetBundleDown] Downloading Error " + strName);
        }
    }

    List<DownItem> downItems = new List<DownItem>();
    /// <summary>
    /// Start means the item's coroutine has been launched, Check that EndPoint reported it, and
    /// Persent is its 0 to 1 progress; a non-empty strDownPath marks a file to unzip after
    /// download.
    /// </summary>
    public class DownItem {
        public IEnumerator DownLoad;
        public bool Start = false;
        public bool Check = false;
        public float Persent = 0;
        public string strName = string.Empty;
        public string strDownPath = string.Empty;
        public string strUnzipPath = string.Empty;
    }

}
