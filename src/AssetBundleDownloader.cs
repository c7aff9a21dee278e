/*
 * Decides which bundles of the S3 bundle list are to be downloaded into the bundle folder
 * (Application.dataPath + m_NewBundlePath), keeps the versions held there in the folder's
 * "assetversion" file, and reads client-data tables from the cldata bundle.
 * A bundle's Key is its file name and its Version the S3 key it comes from (the key carries the
 * release folder). A bundle is to download when its file is missing or the record holds another
 * version for it; a held file without a record counts as held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using Newtonsoft.Json;
using UnityEngine;

public class AssetVersionData
{
    public string Key;
    public string Version;
}

public class AssetBundleDownloader : Single.MonoSingleton<AssetBundleDownloader>
{
    private const string VersionFileName = "assetversion";

    public string m_NewBundlePath = "/Bundle/";
    public List<AssetVersionData> m_reqDownloadList = new List<AssetVersionData>();
    // 마지막 체크에서 받은 번들 전체
    private List<AssetVersionData> m_ListVersion = new List<AssetVersionData>();

    public override void Initialize()
    {
        base.Initialize();
        m_reqDownloadList.Clear();
        m_ListVersion.Clear();
    }

    public void BundleVersionCheck(List<string> ListKey, Action<bool> action)
    {
        string strVersionFile = Application.dataPath + m_NewBundlePath + VersionFileName;
        List<AssetVersionData> ListHeld = new List<AssetVersionData>();
        if (File.Exists(strVersionFile))
        {
            ListHeld = JsonConvert.DeserializeObject<List<AssetVersionData>>(File.ReadAllText(strVersionFile));
        }

        m_reqDownloadList.Clear();
        m_ListVersion.Clear();
        foreach (string key in ListKey)
        {
            AssetVersionData data = new AssetVersionData { Key = Path.GetFileName(key), Version = key };
            AssetVersionData held = ListHeld.Find(x => x.Key == data.Key);
            m_ListVersion.Add(data);
            if (!File.Exists(Application.dataPath + m_NewBundlePath + data.Key) || (held != null && held.Version != data.Version))
            {
                m_reqDownloadList.Add(data);
            }
        }
        action(m_reqDownloadList.Count > 0);
    }

    /// <summary>
    /// 다운로드 끝난후 폴더에 있는 번들의 버전을 기록
    /// </summary>
    public void CompleteDownSaveVersionData()
    {
        List<AssetVersionData> ListHeld = m_ListVersion.FindAll(x => File.Exists(Application.dataPath + m_NewBundlePath + x.Key));
        File.WriteAllText(Application.dataPath + m_NewBundlePath + VersionFileName, JsonConvert.SerializeObject(ListHeld));
    }

    /// <summary>
    /// cldata 번들에서 테이블(TextAsset) 을 읽어 행 목록으로 돌려줌. 없으면 빈 목록
    /// </summary>
    public List<Dictionary<string, object>> GetLoadClientData(string strTable)
    {
        DirectoryInfo di = new DirectoryInfo(AssetBundleManager.BaseDownloadingURL);
        FileInfo bundleFile = di.Exists ? Array.Find(di.GetFiles(), x => x.Name.Contains("cldata") && x.Extension != ".manifest") : null;
        if (bundleFile == null)
        {
            MLog.Log(LOG_LEVEL.LEVEL4, "[AssetBundleDownloader] Not Find cldata " + AssetBundleManager.BaseDownloadingURL);
            return new List<Dictionary<string, object>>();
        }

        AssetBundleManager.LoadAssetBundle(bundleFile.Name);
        AssetBundleLoadAssetOperationFull operation = new AssetBundleLoadAssetOperationFull(bundleFile.Name, strTable, typeof(TextAsset));
        while (operation.Update())
        {
        }
        TextAsset text = operation.GetAsset<TextAsset>();
        if (text == null)
        {
            MLog.Log(LOG_LEVEL.LEVEL4, "[AssetBundleDownloader] Not Find Table " + strTable);
            return new List<Dictionary<string, object>>();
        }
        return CSVReader.ReadCSV(text.text);
    }
}
