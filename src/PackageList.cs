/*
 * Category header in the package tab: SetItemData stores the category, its options and the owning
 * tab, and shows the category name. Turning its toggle on makes the tab rebuild the sub list for
 * that category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackageList : MonoBehaviour
{
    private List<Option> m_Listoption = new List<Option>();
    public Text m_txTitle;
 
    [SerializeField]
    private SolvotixUIToggle m_ToggleSelect = null;

    SimulatorPackageTap m_simulatorPackageTap = null;
    OPTION_CATEGORY m_oPTION_CATEGORY;

    private void Awake()
    {
        m_ToggleSelect.onValueChanged.AddListener((Toggle) => { OnClickChangeTap(Toggle); });
    }

    public void OnClickChangeTap(bool Toggle)
    {
        if (Toggle == true)
        {
            m_simulatorPackageTap.SetSubTap(m_oPTION_CATEGORY);
        }
    }
    public void SetItemData(OPTION_CATEGORY oPTION_CATEGORY, List<Option> options,
        SimulatorPackageTap simulatorPackageTap)
    {
        m_oPTION_CATEGORY = oPTION_CATEGORY;
        m_simulatorPackageTap = simulatorPackageTap;
        // The enum member's name is shown as the title text.
        m_txTitle.text = oPTION_CATEGORY.ToString();

        m_Listoption = options;

        gameObject.SetActive(true);
    }
}
