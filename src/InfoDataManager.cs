using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InfoDataManager : Single.Singleton<InfoDataManager>
{
    public Dictionary<OPTION_CATEGORY, List<InfoData>> m_dicInfoData;
    private List<OPTION_CATEGORY> FunctionList;

    public InfoDataManager()
    {
        m_dicInfoData = new Dictionary<OPTION_CATEGORY, List<InfoData>>();
        FunctionList = new List<OPTION_CATEGORY>()
        {
             OPTION_CATEGORY.Scenario, OPTION_CATEGORY.Etc
        };
    }

    public override void Initialize()
    {
        base.Initialize();      
    }

    public override void Release()
    {
        base.Release();
        m_dicInfoData.Clear();
        CheckPRINOLIONetwork = false;
    }

    #region Check Check Function
    public bool GetCurrentCategoryCheck(OPTION_CATEGORY _CATEGORY)
    {
        return m_dicInfoData.ContainsKey(_CATEGORY);
    }
    #endregion

    #region Get Option Data
    /// <summary>
    /// Option의 ID를 기준으로 MData 리턴
    /// </summary>
    /// <param name="ID"> Option의 ID 값</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public MData GetOpenData(long ID, int _dynamicsLevel = 0)
    {
        InfoData _data = GetOpenInfoData(ID, _dynamicsLevel);

        if (_data != null)
        {
            return _data.mData;
        }

        return null;
    }

    /// <summary>
    /// Option의 ID를 기준으로 MData 리턴
    /// </summary>
    /// <typeparam name="MData">Data의 상속 받는 Class만 리턴 해줌 </typeparam>
    ///<param name="ID"> ID 값</param>
    ///<param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public T GetOpenData<T>(long ID, int _dynamicsLevel = 0) where T : MData
    {
        InfoData _data = GetOpenInfoData(ID, _dynamicsLevel);
        if (_data != null)
        {
            return (T)_data.mData;
        }
        return default(T);
    }

    /// <summary>
    /// Option의 Name를 기준으로 MData 리턴
    /// </summary>
    /// <param name="OptionName"> Option 의 Name</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public T GetOpenData<T>(OPTION_CATEGORY _CATEGORY, string OptionName, int _dynamicsLevel = 0) where T : MData
    {
        List<InfoData> _listData = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);
        if (_listData != null)
        {
            InfoData _data = _listData.Find(X => X.option.option_name.Equals(OptionName));
            if (_data != null)
            {
                return (T)_data.mData;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Option의 Category를 기준으로 MData의 List 리턴
    /// </summary>
    /// <param name="_CATEGORY"> Option의 Category</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public List<T> GetOpenMDatas<T>(OPTION_CATEGORY _CATEGORY, int _dynamicsLevel = 0) where T : MData
    {
        List<InfoData> _listData = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);
        List<T> _listMDatas = null;
        if (_listData != null)
        {
            _listMDatas = _listData.Select(info => (T)info.mData).ToList();
        }
        return _listMDatas;
    }


    /// <summary>
    /// Option의 ID를 기준으로 InfoData 리턴  
    /// </summary>
    /// <param name="ID">Option의 ID</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public InfoData GetOpenInfoData(OPTION_CATEGORY _CATEGORY, long ID, int _dynamicsLevel = 0)
    {
        List<InfoData> infoData = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);

        if (infoData != null)
        {
            InfoData _data = infoData.Find(x => x.mData.ID == ID);
            if (_data != null)
            {
                return _data;
            }
        }

        return null;
    }

    public InfoData GetOpenInfoData(long ID, int _dynamicsLevel = 0)
    {
        OPTION_CATEGORY option_category = Option.GetCategory(ID);
        return GetOpenInfoData(option_category, ID, _dynamicsLevel);
    }


    /// <summary>
    /// Option의 Category를 기준으로 Open되어 있는 InfoData의 List를 Return
    /// </summary>
    /// <param name="_CATEGORY">CATEGORY</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public List<InfoData> GetOpenInfoDatas(OPTION_CATEGORY _CATEGORY, int _dynamicsLevel = 0)
    {
        List<InfoData> infoDatas = null;
        OPTION_CATEGORY category = _CATEGORY;
        if (FunctionList.Contains(category))
        {
            category = OPTION_CATEGORY.Function;
        }
        if (m_dicInfoData.TryGetValue(category, out infoDatas))
        {
            if (category == OPTION_CATEGORY.EgoVehicle || category == OPTION_CATEGORY.SurroundVehicle)
            {
                // 차량 Category일 경우 Level 비교
                if (_dynamicsLevel > 0)
                {
                    infoDatas = infoDatas.
                        Where(num => num.GetOpenCheck() &&
                        (num.mData as MVehicleData).DynamicsLevel.dynamics.Count > 0 &&
                        !((num.mData as MVehicleData).DynamicsLevel.dynamics[0].level < _dynamicsLevel)).ToList();
                    return infoDatas; //이후 체크 하지 않음 차량은 무조건 레벨 체크를 해서 return
                }
            }
            infoDatas = infoDatas.
                Where(num => num.GetOpenCheck()).ToList();
        }
        return infoDatas;
    }

    /// <summary>
    /// Option의 ID를 기준으로 Open Check
    /// </summary>
    /// <param name="ID">Option의 ID</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    public bool GetOpenCheck(OPTION_CATEGORY _CATEGORY, long ID, int _dynamicsLevel = 0)
    {
        bool _OpenCheck = false;
        List<InfoData> infoDatas = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);
        if (infoDatas != null)
        {
            _OpenCheck = infoDatas.Find(x => x.mData.ID == ID) != null;
        }

        MLog.Log(LOG_LEVEL.LEVEL1, string.Format("[InfoDataManager] Option Open Check {0} / {1}", ID, _OpenCheck));

        return _OpenCheck;
    }

    public string GetDataSubCategory(long ID)
    {
        return Option.OptionSubCategory(ID);
    }


    public bool GetOpenCheck(string strOptionName)
    {
        //발견시 true
        foreach (List<InfoData> _list in m_dicInfoData.Values)
        {
            if (_list.Find(x => x.GetOpenCheck() && x.GetOptionName().Equals(strOptionName)) != null)
            {
                return true;
            }
        }

        return false;
    }

    public bool GetOpenCheck(OPTION_CATEGORY _CATEGORY, string optionName, int _dynamicsLevel = 0)
    {
        bool _OpenCheck = false;
        var infoDatas = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);
        if (infoDatas != null)
        {
            _OpenCheck = infoDatas.Find(x => x.mData.option_Name.Equals(optionName)) != null;
        }
        else
        {
            MLog.Log(LOG_LEVEL.LEVEL4, string.Format("[InfoDataManager] Option Open Check {0} / {1}", optionName, _OpenCheck));
        }

        return _OpenCheck;

    }

    /// <summary>
    /// Option의 Name 을 기준으로 Open 되어 있는 Option Return
    /// </summary>
    /// <param name="_CATEGORY"></param>
    /// <param name="OptionName"></param>
    /// <param name="_dynamicsLevel"></param>
    /// <returns></returns>
    public InfoData GetOpenOption(OPTION_CATEGORY _CATEGORY, string OptionName, int _dynamicsLevel = 0)
    {
        List<InfoData> infoData = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);

        if (infoData != null)
        {
            return infoData.Find(X => X.option.option_name.Equals(OptionName));
        }

        return null;
    }


    /// <summary>
    /// 해당 Option의 카테고리를 기준으로 Open 되어있는 Option의 List Return
    /// </summary>
    /// <param name="_CATEGORY">Option의 Category</param>
    /// <param name="_dynamicsLevel">Dynamics의 Level</param>
    /// <returns></returns>
    public List<Option> GetOpenOptions(OPTION_CATEGORY _CATEGORY, int _dynamicsLevel = 0)
    {
        List<InfoData> infoData = GetOpenInfoDatas(_CATEGORY, _dynamicsLevel);
        List<Option> _listCategory = null;
        if (infoData != null)
        {
            _listCategory = infoData.Where(num => num.GetOpenCheck()).Select(num => num.option).ToList();
        }

        return _listCategory;
    }
    #endregion
    #region Initialize Start Option ( _userOptionListData, _dicResourceData )

    /// <summary>
    /// Option Initialize
    /// </summary>
    /// <param name="_userOptionListData">user Option .Json</param>
    /// <param name="_dicResourceData">Resource에 있는 MData</param>
    /// <returns></returns>
    public IEnumerator InitData(Dictionary<OPTION_CATEGORY, List<Option>> _userOptionListData, Dictionary<OPTION_CATEGORY, List<MData>> _dicResourceData)
    {
        var OptionList = _userOptionListData.GetEnumerator();

        //option Initialize
        for (int i = 1; i < (int)OPTION_CATEGORY._END; i++)
        {
            m_dicInfoData.Add((OPTION_CATEGORY)i, new List<InfoData>());
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        while (OptionList.MoveNext())
        {
            List<MData> _MDataList = null;
            for (int i = 0; i < OptionList.Current.Value.Count; i++)
            {
                Option option = OptionList.Current.Value[i];
                /* Resource에서 해당 Name에 대한 MDATA가 있는지 체크 */
                if (_dicResourceData.TryGetValue(OptionList.Current.Key, out _MDataList))
                {
                    /* _MDataList = category에 대한 option */
                    /* optionID를 기준으로 MData 찾아옴*/
                    MData _mData = _MDataList.Find(X => X.ID == option.option_id);

                    /* user 설정파일에 있는 카테고리가 process에 없으면 추가 */
                    if (!m_dicInfoData.ContainsKey(OptionList.Current.Key))
                    {
                        m_dicInfoData.Add(OptionList.Current.Key, new List<InfoData>());
                    }

                    /* resource 에 있는 옵션과 데이터가 맞을때만 추가 */
                    if (_mData != null)
                    {
                        m_dicInfoData[OptionList.Current.Key].Add(new InfoData(_mData, option));
                        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
                    }
                }
            }
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }
    #endregion

    #region Scenario Control Edit UI
    /// <summary>
    /// Active가 체크되어 있지 않아도 리턴함
    /// 해당 Category의 모든 Data를 리턴
    /// </summary>
    /// <param name="_CATEGORY"></param>
    /// <returns></returns>
    public List<InfoData> GetAllOptions(OPTION_CATEGORY _CATEGORY, int _dynamicsLevel = 0)
    {
        List<InfoData> infoDatas = null;
        OPTION_CATEGORY category = _CATEGORY;
        if (FunctionList.Contains(category))
        {
            category = OPTION_CATEGORY.Function;
        }
        if (!m_dicInfoData.TryGetValue(category, out infoDatas))
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("GetAllOptions Not Found Category = {0}", _CATEGORY));
        }
        return infoDatas;
    }
    #endregion


    #region EnablePRINOLIONetwork
        bool _enablePRINOLIONetwork = false;
        private bool CheckPRINOLIONetwork = false; //한번 조회시 초기화 되지 않기 떄문에 해당 변수 확인 후 다음 




        public bool EnablePRINOLIONetwork
        {
            get
            {
                if (CheckPRINOLIONetwork == false)
                {
                    CheckPRINOLIONetwork = true;
                    _enablePRINOLIONetwork = GetOpenCheck(OPTION_CATEGORY.Network, "prinolioCANNetwork", 0);
                }                     

                return _enablePRINOLIONetwork;
            }        
        }
        #endregion
    }
