/*
 * One row in a category's option list. SetItem hides the row for certain default values, shows a
 * state marker when OptionValue is 1, and displays the option name without ".unity" or ".prefab".
 * Turning the row's toggle on asks the owning tab to load that option's description.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageItem : MonoBehaviour
{
    #region [ serizlizefield variable ]

    [SerializeField]
    private Text m_txTitle = null;
    [SerializeField]
    private GameObject m_goState = null;
    [SerializeField]
    private GameObject m_goSelectSubCategory = null;
    [SerializeField]
    private SolvotixUIToggle m_ToggleSelect = null;
    #endregion

    SimulatorPackageTap m_simulatorPackageTap = null;

    Option m_Option = null;
    
    void Awake()
    {
        m_ToggleSelect.onValueChanged.AddListener((Toggle) => { OnClickChangeTap(Toggle); });
        
    }

    private void OnDisable()
    {
        // Resetting the toggle on disable makes the next activation start unselected; the false
        // value is ignored by OnClickChangeTap.
        m_ToggleSelect.isOn = false;
    }

    void OnClickChangeTap(bool Toggle)
    {
        if (Toggle == true)
        {
            m_simulatorPackageTap.SubTapInfo(m_Option);
        }
    }

    public void SetItem(Option strPackage, SimulatorPackageTap simulatorPackageTap, bool OPenSubCategory)
    {
        m_simulatorPackageTap = simulatorPackageTap;
        m_Option = strPackage;

        // Hidden when default_value is 3, or when it is 2 and OptionValue is below 1; e.g. default
        // 2 with value 0 is hidden, while default 2 with value 1 is shown.
        if (strPackage.default_value == 3 || (strPackage.default_value == 2 && m_Option.OptionValue < 1))
        {
            gameObject.SetActive(false);
            return;
        }

        m_goState.SetActive(m_Option.OptionValue == 1);

        string strName = m_Option.option_name;
        strName = strName.Replace(".unity", "");
        strName = strName.Replace(".prefab", "");
        m_txTitle.text = strName;

        m_goSelectSubCategory.SetActive(OPenSubCategory);

        gameObject.SetActive(true);
    }
}
