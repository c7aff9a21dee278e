/*
 * Resolves the simulator version given as the command option to a listed release and hands it to
 * the launcher's selection wait. The dotted version may first be rearranged, then it is matched by
 * substring against the version of each release held by the S3 loader. If nothing matches, a
 * locally installed Linux build named after the raw option is tried, and failure is reported
 * through the simulator control manager.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

using Amazon.S3.Model;

public class SimulatorSelectControl : ControllBase
{
    public override void SetCommand(string _CommandType, string strOption)
    {
        base.SetCommand(_CommandType, strOption);
    }

    public override void CommandEventInvoke()
    {
        base.CommandEventInvoke();

        string version = m_Option;
        S3Object releaseSimulator = null;

        string[] arrMainMinorBuild = version.Split('.');
        DateTime serverVersionDate;
        string   releaseMainMinorBuildDate             = string.Empty;
        string   releaseMainMinorBuildDateTimeReverted = string.Empty;
        bool     isReversed                            = false;
        // Only strings of four or more parts are tested: if the third or fourth part parses as a
        // yyMMdd date, as in "1.2.230105.7", the string is kept as given.
        if (arrMainMinorBuild.Length > 3)
        {
            //경로: Main.Minor.Build.Revision.Alter
            if (DateTime.TryParseExact(arrMainMinorBuild[2], "yyMMdd", null, System.Globalization.DateTimeStyles.None, out serverVersionDate) ||
                DateTime.TryParseExact(arrMainMinorBuild[3], "yyMMdd", null, System.Globalization.DateTimeStyles.None, out serverVersionDate))
            {
                isReversed = true;
                releaseMainMinorBuildDate = version;
            }
        }

        if (!isReversed)
        {
            releaseMainMinorBuildDateTimeReverted = arrMainMinorBuild[1];
            arrMainMinorBuild[1] = arrMainMinorBuild[0];
            arrMainMinorBuild[0] = releaseMainMinorBuildDateTimeReverted;

            for (int i = 0; i < arrMainMinorBuild.Length; i++)
            {
                releaseMainMinorBuildDate += arrMainMinorBuild[i];
                if (i + 1 != arrMainMinorBuild.Length)
                {
                    releaseMainMinorBuildDate += ".";
                }
            }
        }

        string tmpReleaseVersion = string.Empty;
        // The first release whose version text contains the rearranged string wins, so a short
        // string can match a longer version.
        foreach (S3Object releaseObject in S3Loader.instance.m_ListReleaseVersions)
        {
            tmpReleaseVersion = LauncherManager.instance.GetSimulatorVersion(releaseObject);
            if (tmpReleaseVersion.Contains(releaseMainMinorBuildDate))
            {                                
                releaseSimulator = releaseObject;
                break;
            }
        }

        if (releaseSimulator != null)
        {
            if (!LauncherManager.instance.SimulatorInstallCheck(releaseSimulator))
            {
                version = "";
            }
        }
        else
        {
            // With no listed match, the raw option names a local Linux build; if that build is not
            // installed, a version error is reported and selection stops.
            string dmmyVersionKey = "Simulator_{0}_{1}";
            string releaseKeyLocal = string.Format(dmmyVersionKey, version, "Linux"); // Linux VERSION 있는지 확인.
            if (!LauncherManager.instance.SimulatorInstallCheck(releaseKeyLocal))
            {
                SimulatorControlManager.instance.SetControlState(LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_COMMAND.SIMULATOR_SELECT.ToString(), CONTROL_RESULT.Simulator_version_error);
                return;
            }
            tmpReleaseVersion = LauncherManager.instance.GetSimulatorVersion(releaseKeyLocal);  // 버전정보 완성.
        }
        // On the local path the release object is still null, and only the version text identifies
        // the build.
        LauncherManager.instance.WaitSelect(releaseSimulator, tmpReleaseVersion);
    }


}
