/*
 * Two-level package browser. Initialize fills one pooled PackageList per category from the
 * launcher's user option data. A category click calls SetSubTap, which fills pooled PackageItem
 * rows with that category's options. A row click calls SubTapInfo, which looks up the option's
 * data and loads its description URL into the embedded browser. Both pools grow by cloning a
 * template, nothing here removes entries, and unused entries are deactivated. Enabling the tab
 * selects the first category.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public class SimulatorPackageTap : MonoBehaviour
{
    [SerializeField]
    private List<PackageList> m_Items = new List<PackageList>();

    [SerializeField]
    private List<PackageItem> m_SubItems = new List<PackageItem>();

    public Transform m_trMainContent;
    public Transform m_trSubContent;

    [SerializeField]
    private GameObject m_SubTab0 = null;
    [SerializeField]
    private PackageList m_OriginMainItem = null;
    [SerializeField]
    private PackageItem m_OriginSubItem = null;
    [SerializeField]
    private Browser m_browser;

    private void OnEnable()
    {
        if (m_Items.Count > 0)
        {
            // Calling the handler directly rebuilds the first category's sub list without changing
            // that item's toggle.
            m_Items[0].OnClickChangeTap(true);
        }
    }

    public void Initialize()
    {
        // Only the missing entries are cloned, so with 5 categories and 3 existing items, 2 are
        // added.
        int addCount = LauncherManager.instance.m_userOptionListData.DicCategortyOption.Count - m_Items.Count;

        if (addCount > 0)
        {
            for (int i = 0; i < addCount; i++)
            {
                GameObject originItem = GameObject.Instantiate(m_OriginMainItem.gameObject);
                PackageList packageList = originItem.GetComponent<PackageList>();

                originItem.transform.SetParentRectEx(m_trMainContent);

                m_Items.Add(packageList);
            }
        }

        foreach (var item in m_Items)
        {
            item.gameObject.SetActive(false);
        }

        int Count = 0;

        foreach (KeyValuePair<OPTION_CATEGORY, UserOptionListDataList> kpairDic in LauncherManager.instance.m_userOptionListData.DicCategortyOption)
        {
            // Reaching the Function category ends the whole method, so categories enumerated after
            // it get no header.
            if (kpairDic.Key == OPTION_CATEGORY.Function)
                return;
            m_Items[Count].SetItemData(kpairDic.Key, kpairDic.Value.ListCategortyOption, this);
            Count++;
        }
    }

    public void SetSubTap(OPTION_CATEGORY oPTION_CATEGORY)
    {
        UserOptionListDataList userOptionListDataList = null;
        if (LauncherManager.instance.m_userOptionListData.DicCategortyOption.TryGetValue(oPTION_CATEGORY, out userOptionListDataList) == false)
        {
            Debug.Log("Not Find A Category : " + oPTION_CATEGORY.ToString() );
            return;
        }
        
        List<Option> tempInfos = userOptionListDataList.ListCategortyOption;

        int addCount = tempInfos.Count - m_SubItems.Count;

        if (addCount > 0)
        {
            for (int i = 0; i < addCount; i++)
            {
                GameObject originItem = GameObject.Instantiate(m_OriginSubItem.gameObject);
                PackageItem packageItem = originItem.GetComponent<PackageItem>();

                originItem.transform.SetParentRectEx(m_trSubContent);

                m_SubItems.Add(packageItem);
            }
        }

        foreach (var item in m_SubItems)
        {
            item.gameObject.SetActive(false);
        }
        // The row whose index equals the category's numeric value minus one shows the sub-category
        // marker; e.g. a category with value 2 marks row 1.
        int iIndex = (int)oPTION_CATEGORY - 1;
        for (int i = 0; i < tempInfos.Count; i++)
        {
            m_SubItems[i].SetItem(tempInfos[i], this, iIndex == i);
        }

        // The sub tab is shown even when the category has no options.
        m_SubTab0.SetActive(true);

    }

    public void SubTapInfo(Option option)
    {
        // When no data is found for the option, the browser keeps its current page.
        MData mData = LauncherManager.instance.GetData(option);

        if (mData != null)
        {
            SetUrl(mData.DescriptionURL);
        }

    }

    public void SetUrl(string strUrl)
    {
        m_browser.Url = strUrl;
    }
}
