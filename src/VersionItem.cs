/*
 * Toggle entry for one version in a version list. One SetVersion overload takes a storage object
 * and derives the version text according to the current tab; the other takes an installed version
 * string. Both format the text through GetViewVersion. SetToggle compares a given version with
 * this entry and turns on the toggle and its dimmed overlay when they match. Turning the toggle on
 * sends the stored object and installed version to the simulator UI.
 */
using System;
using Amazon.S3.Model;
using UnityEngine;

public class VersionItem : MonoBehaviour
{
    public SolvotixUIToggle m_BtnVersion;

    /// <summary>
    /// Set by the object overload of SetVersion; SetToggle chooses its matching rule by whether
    /// this is set.
    /// </summary>
    S3Object s3Object = null;
    string m_InstallVersion;

    private void Awake()
    {
        m_BtnVersion.onValueChanged.AddListener((value) => { OnClickValue(value); });
    }

    public bool SetToggle(string strVersion)
    {
        // An empty version clears the entry and reports no match.
        if (string.IsNullOrEmpty(strVersion) == true)
        {
            m_BtnVersion.goDimmed.SetActive(false);
            m_BtnVersion.isOn = false;
            return false;
        }
        bool isInstalled = false;
        if (s3Object != null)
        {
            
            isInstalled = LauncherManager.instance.GetSimulatorVersion(s3Object).Contains(strVersion);
        }
        else
        {
            // Without a storage object, a match requires a stored installed version contained in
            // the given string and a passing install check.
            isInstalled = !string.IsNullOrEmpty(m_InstallVersion) && strVersion.Contains(m_InstallVersion) && LauncherManager.instance.SimulatorInstallCheck(strVersion);
        }
        m_BtnVersion.goDimmed.SetActive(isInstalled);

        // When the value changes, setting isOn raises onValueChanged, so OnClickValue runs and may
        // push parameters to the simulator UI.
        return m_BtnVersion.isOn = isInstalled;
    }

    public void SetVersion(S3Object Version, LAUNCHER_TAP CurrLAUNCHER_TAP)
    {
        s3Object = Version;
        string strVersion = string.Empty;
        // A tab other than these two leaves the version string empty.
        if (CurrLAUNCHER_TAP == LAUNCHER_TAP.Simulator)
        {
            strVersion = LauncherManager.instance.GetSimulatorVersion(s3Object.Key);
        }
        else if (CurrLAUNCHER_TAP == LAUNCHER_TAP.ScenarioRunner)
        {
            strVersion = LauncherManager.instance.GetMgeoVersion(s3Object);
        }

        strVersion = GetViewVersion(strVersion);

        m_BtnVersion.m_tx.text = strVersion;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reformats a dotted version by dropping the first segment and shortening the date segment to
    /// its year. When segment 2 is a yyMMdd date, segments 1 and 2 swap and segment 1 becomes the
    /// year: "v.3.240105.7" gives "24.3.7". Otherwise a date in segment 3 becomes its year:
    /// "v.1.2.240105" gives "1.2.24". Fewer than three segments throws IndexOutOfRangeException.
    /// </summary>
    private string GetViewVersion(string strVersion)
    {
        string[] arrVersion = strVersion.Split('.');
        DateTime dateVersion;
        string returnVersion = string.Empty;
        string tempDate = string.Empty;
        if (DateTime.TryParseExact(arrVersion[2], "yyMMdd", null, System.Globalization.DateTimeStyles.None, out dateVersion) == false)
        {
            if (arrVersion.Length > 3 && DateTime.TryParseExact(arrVersion[3], "yyMMdd", null, System.Globalization.DateTimeStyles.None, out dateVersion))
            {
                arrVersion[3] = (dateVersion.Year - 2000).ToString();
            }
        }
        else
        {
            tempDate = arrVersion[1];
            arrVersion[1] = (dateVersion.Year - 2000).ToString();
            arrVersion[2] = tempDate;
        }

        for (int i = 1; i < arrVersion.Length; i++)
        {
            returnVersion += arrVersion[i];
            if((i + 1) != arrVersion.Length)
            {
                returnVersion += ".";
            }
        }

        return returnVersion;
    }

    public void SetVersion(string strVersion)
    {
        string tempversion = string.Empty;
        tempversion = GetViewVersion(strVersion);
        // The raw string, not the display form, is kept for matching in SetToggle and for sending
        // in OnClickValue.
        m_InstallVersion = strVersion;
        m_BtnVersion.m_tx.text = tempversion;
        gameObject.SetActive(true);
    }

    public void OnClickValue(bool Toggle)
    { 
        // The dimmed overlay follows the toggle state both ways, but only turning the toggle on
        // sends parameters.
        m_BtnVersion.goDimmed.SetActive(Toggle);

        if (Toggle == true)
        {
            MainUIManager.instance.UiSetParam(UI_TYPE.SIMULATOR, new UISimulator.SimulatorParam(s3Object, m_InstallVersion));
        }
    }
}
