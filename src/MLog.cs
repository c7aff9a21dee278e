/*
 * Sends log messages to the Unity console according to LOG_LEVEL, adding a color tag and, for some
 * levels, a warning or error prefix. Each Log overload first builds its message text, then asks
 * GetLog whether the level is enabled and for the decorated string. It then chooses Debug.Log,
 * LogError or LogWarning by level. GetLog's filter lets only LEVEL3 and LEVEL4 through, so
 * messages at other levels never reach Unity.
 */
using System.Text;

public static class MLog
{
    #region 로그 색상
    /// <summary>
    /// Unity rich-text color tags, one per level, each closed by CONSOLE_COLOR_END so the console
    /// renders the whole message in that color.
    /// </summary>
    public const string CONSOLE_COLOR_LEVEL0 = "<color=#00FDFF>";
    public const string CONSOLE_COLOR_LEVEL1 = "<color=#FFFFFF>";
    public const string CONSOLE_COLOR_LEVEL2 = "<color=#FFFF00>";
    public const string CONSOLE_COLOR_LEVEL3 = "<color=#00FF00>";
    public const string CONSOLE_COLOR_LEVEL4 = "<color=#FF0000>";
    public const string CONSOLE_COLOR_LEVEL5 = "<color=#FF00FF>";
    public const string CONSOLE_COLOR_END = "</color>";
    #endregion 로그 색상

    #region 경고, 에러 로그 구분
    /// <summary>
    /// Prefixes placed right after the color tag. LEVEL2 gets WARNING, while LEVEL4 and LEVEL5 get
    /// ERROR.
    /// </summary>
    public const string WARNING = "[WARNING]";
    public const string ERROR = "[ERROR]";
    #endregion 경고, 에러  로그 구분

    #region MLog
    public static void Log(LOG_LEVEL log_LEVEL, string Log)
    {
        string LogMessage;
        if (GetLog(log_LEVEL, Log, out LogMessage))
        {
            switch (log_LEVEL)
            {
                case LOG_LEVEL.LEVEL0:
                case LOG_LEVEL.LEVEL1:
                case LOG_LEVEL.LEVEL2:
                case LOG_LEVEL.LEVEL3:
                    {
                        UnityEngine.Debug.Log(LogMessage);
                    }
                    break;

                case LOG_LEVEL.LEVEL4:
                    {
                        UnityEngine.Debug.LogError(LogMessage);
                    }
                    break;
                case LOG_LEVEL.LEVEL5:
                    {
                        UnityEngine.Debug.LogWarning(LogMessage);
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// message must not be null, because ToString is called on it before filtering. ToString also
    /// runs for levels that end up suppressed.
    /// </summary>
    public static void Log(LOG_LEVEL log_LEVEL, object message)
    {
        string LogMessage;
        if (GetLog(log_LEVEL, message.ToString(), out LogMessage))
        {
            switch (log_LEVEL)
            {
                case LOG_LEVEL.LEVEL0:
                case LOG_LEVEL.LEVEL1:
                case LOG_LEVEL.LEVEL2:
                case LOG_LEVEL.LEVEL3:
                    {
                        UnityEngine.Debug.Log(LogMessage);
                    }
                    break;

                case LOG_LEVEL.LEVEL4:
                    {
                        UnityEngine.Debug.LogError(LogMessage);
                    }
                    break;
                case LOG_LEVEL.LEVEL5:
                    {
                        UnityEngine.Debug.LogWarning(LogMessage);
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// string.Format runs before filtering, so a malformed format string or too few arguments
    /// throws even for a level that would not be logged.
    /// </summary>
    public static void Log(LOG_LEVEL log_LEVEL, string Log, params object[] message)
    {
        string LogMessage;
        if (GetLog(log_LEVEL, string.Format(Log,message), out LogMessage))
        {
            switch (log_LEVEL)
            {
                case LOG_LEVEL.LEVEL0:
                case LOG_LEVEL.LEVEL1:
                case LOG_LEVEL.LEVEL2:
                case LOG_LEVEL.LEVEL3:
                    {
                        UnityEngine.Debug.Log(LogMessage);
                    }
                    break;

                case LOG_LEVEL.LEVEL4:
                    {
                        UnityEngine.Debug.LogError(LogMessage);
                    }
                    break;
                case LOG_LEVEL.LEVEL5:
                    {
                        UnityEngine.Debug.LogWarning(LogMessage);
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// Returns false with an empty LogMessage for LEVEL0, 1, 2 and 5. For example, LEVEL4 with "x"
    /// returns true and yields "&lt;color=#FF0000&gt;[ERROR]x&lt;/color&gt;".
    /// </summary>
    public static bool GetLog(LOG_LEVEL log_LEVEL, string message, out string LogMessage)
    {
        StringBuilder Logmessage = new StringBuilder();
        bool bReturn = false;


        // A value outside both switches leaves bReturn false and gets no color tag or prefix. Its
        // text is still built, but callers don't log it.
        switch (log_LEVEL)
        {
            case LOG_LEVEL.LEVEL0:
            case LOG_LEVEL.LEVEL1:
            case LOG_LEVEL.LEVEL2:
            case LOG_LEVEL.LEVEL5:
                LogMessage = string.Empty;
                return bReturn;


            case LOG_LEVEL.LEVEL3:
            case LOG_LEVEL.LEVEL4:
                bReturn = true;
                break;
        }

        switch (log_LEVEL)
        {
            case LOG_LEVEL.LEVEL0:
                Logmessage.Append(CONSOLE_COLOR_LEVEL0); break;
            case LOG_LEVEL.LEVEL1:
                Logmessage.Append(CONSOLE_COLOR_LEVEL1); break;
            case LOG_LEVEL.LEVEL2:
                Logmessage.Append(CONSOLE_COLOR_LEVEL2); 
                Logmessage.Append(WARNING);
                break;
            case LOG_LEVEL.LEVEL3:
                Logmessage.Append(CONSOLE_COLOR_LEVEL3); break;
            case LOG_LEVEL.LEVEL4:
                Logmessage.Append(CONSOLE_COLOR_LEVEL4);
                Logmessage.Append(ERROR);
                break;
            case LOG_LEVEL.LEVEL5:
                Logmessage.Append(CONSOLE_COLOR_LEVEL5);
                Logmessage.Append(ERROR);
                break;
        }

        // The message is appended unescaped, so rich-text tags inside it are interpreted by the
        // console.
        Logmessage.Append(message);
        Logmessage.Append(CONSOLE_COLOR_END);

        LogMessage = Logmessage.ToString(); ;
        return bReturn;
    }
    #endregion MLog
}
