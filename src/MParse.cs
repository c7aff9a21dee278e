/*
 * Wraps the standard TryParse methods for enums, bool and the numeric types, and can log failures.
 * Each method returns what the underlying TryParse returns and leaves result as that call set it.
 * When isLog is true, a failure writes a LEVEL1 message naming the type and the input. MLog drops
 * LEVEL1, so those failure messages produce no console output as it stands.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using UnityEngine;

public static class MParse
{
    /// <summary>
    /// Also rejects values that parse but are not named members. For example, "99" for an enum with
    /// no member 99 parses to 99 and then fails IsDefined; result still holds 99 while false is
    /// returned. A flags string such as "A, B" fails the same way unless the combined value is
    /// itself defined.
    /// </summary>
    public static bool TryParse<TEnum>(string value, bool ignoreCase, out TEnum result, bool isLog = false)
    where TEnum : struct
    {
        if (Enum.TryParse(value, ignoreCase, out result) && Enum.IsDefined(typeof(TEnum), result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("Enum[{0}] TryParse is Failed from [{1}].", typeof(TEnum), value));
        }
        return false;
    }

    /// <summary>
    /// Same checks as the overload above, but the name match is case-sensitive because
    /// Enum.TryParse is called without ignoreCase.
    /// </summary>
    public static bool TryParse<TEnum>(string value, out TEnum result, bool isLog = false)
    where TEnum : struct
    {
        if (Enum.TryParse(value, out result) && Enum.IsDefined(typeof(TEnum), result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("Enum[{0}] TryParse is Failed from [{1}].", typeof(TEnum), value));
        }
        return false;
    }

    /// <summary>
    /// Accepts "true" or "false" in any letter case, with surrounding whitespace allowed. Input
    /// such as "1" or "yes" fails and leaves result false.
    /// </summary>
    public static bool TryParse(string s, out bool result, bool isLog = false)
    {
        if (bool.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("bool TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Style and provider are passed straight through. For example, NumberStyles.HexNumber with
    /// "FF" gives 255, while "100" in hex (256) is out of range and fails.
    /// </summary>
    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out byte result, bool isLog = false)
    {
        if (byte.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("byte TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Uses integer style and the current culture. "256" and "-1" fail as out of range, and result
    /// is 0.
    /// </summary>
    public static bool TryParse(string s, out byte result, bool isLog = false)
    {
        if (byte.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("byte TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Style and provider are passed through unchanged. AllowHexSpecifier reads "FFFFFFFF" as -1
    /// rather than failing, because the bits are taken as two's complement.
    /// </summary>
    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out int result, bool isLog = false)
    {
        if (int.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("int TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Out-of-range input such as "2147483648" fails with result 0 instead of wrapping around.
    /// </summary>
    public static bool TryParse(string s, out int result, bool isLog = false)
    {
        if (int.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("int TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out short result, bool isLog = false)
    {
        if (short.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("short TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// The range is -32768 to 32767, so "40000" fails and result is 0.
    /// </summary>
    public static bool TryParse(string s, out short result, bool isLog = false)
    {
        if (short.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("short TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out long result, bool isLog = false)
    {
        if (long.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("long TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Fails on input beyond about ±9.22e18, and on any input with a decimal point, such as "1.0".
    /// </summary>
    public static bool TryParse(string s, out long result, bool isLog = false)
    {
        if (long.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("long TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Style and provider are passed through. With CultureInfo.InvariantCulture, "1.5" parses the
    /// same way on every machine.
    /// </summary>
    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out float result, bool isLog = false)
    {
        if (float.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("float TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Parses with the current culture, so the decimal and thousands separators depend on it. Where
    /// comma is the thousands separator, "1,5" reads as 15.
    /// </summary>
    public static bool TryParse(string s, out float result, bool isLog = false)
    {
        if (float.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("float TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Same as the float overload with style and provider, but with double range and precision.
    /// </summary>
    public static bool TryParse(string s, NumberStyles style, IFormatProvider provider, out double result, bool isLog = false)
    {
        if (double.TryParse(s, style, provider, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("double TryParse is Failed from [{0}].", s));
        }
        return false;
    }

    /// <summary>
    /// Uses the current culture, like the float overload, so the same separator rules apply to
    /// input such as "1,5".
    /// </summary>
    public static bool TryParse(string s, out double result, bool isLog = false)
    {
        if (double.TryParse(s, out result))
        {
            return true;
        }
        if (isLog)
        {
            MLog.Log(LOG_LEVEL.LEVEL1, string.Format("double TryParse is Failed from [{0}].", s));
        }
        return false;
    }
}
