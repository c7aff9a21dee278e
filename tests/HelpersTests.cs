// MonoSingleton registry and release through the player's scene, MLog, MParse, ApiTestScript.
using System.Globalization;
using System.Linq;
using Single;
using UnityEngine;
using WebMsg;
using Xunit;

public class HelpersTests
{
    [Fact]
    public void SingletonsReleaseInKeyOrderAndStayGoneWhenDestroyed()
    {
        // Weight -1 makes the registry key MainUIManager at -1, ahead of the rest; the finally
        // removes the weight so later scenes build with the usual order.
        SingtonManage.SingletonWeight["MainUIManager"] = -1;
        try
        {
            using var f = new LauncherFixture();
            f.Start();
            Assert.True(f.Started());
            var list = SingtonManage.SingletonList;
            Assert.Same(MainUIManager.instance, list[-1]);
            // The other keys form an unbroken run from 0, so registration numbers the singletons
            // one after another.
            Assert.Equal(Enumerable.Range(0, list.Count - 1), list.Keys.Where(k => k >= 0).OrderBy(k => k));
            Assert.True(LauncherManager.CreateCheck());

            // The expected lines are built before release because release empties the list; one
            // green line is logged per singleton, in ascending key order.
            var expected = list.OrderBy(p => p.Key).Select(p => "<color=#00FF00>[" + p.Value.GetType() + "] Release</color>").ToList();
            lock (f.Logs) f.Logs.Clear();
            LauncherManager.SingletonRelease();
            Assert.Equal(expected, f.Logs.Where(l => l.EndsWith("] Release</color>")));
            Assert.Empty(list);
            Assert.False(LauncherManager.CreateCheck());

            Engine.Clear();   // the scene unloads
            // The is-null test compares the reference itself, unlike Unity's overloaded ==, so the
            // static field must really be cleared once the scene unloads.
            Assert.True(LauncherManager.instance is null);
            Assert.Null(Object.FindObjectOfType<LauncherManager>());
        }
        finally { SingtonManage.SingletonWeight.Remove("MainUIManager"); }
    }

    [Theory]
    [InlineData(LOG_LEVEL.LEVEL3, "<color=#00FF00>hi 7</color>", LogType.Log)]
    [InlineData(LOG_LEVEL.LEVEL4, "<color=#FF0000>[ERROR]hi 7</color>", LogType.Error)]
    [InlineData(LOG_LEVEL.LEVEL5, null, LogType.Log)]
    public void MLogPrintsOnlyLevelsThreeAndFour(LOG_LEVEL level, string line, LogType type)
    {
        using var log = new LogCapture();
        // The string, object and format overloads each produce the same line. Level 3 goes through
        // Debug.Log in green, level 4 through Debug.LogError in red with an [ERROR] prefix, and
        // level 5 prints nothing.
        MLog.Log(level, "hi 7");
        MLog.Log(level, (object)"hi 7");
        MLog.Log(level, "hi {0}", 7);
        Assert.Equal(line == null ? new string[0] : new[] { line, line, line }, log.Lines);
        Assert.All(log.Types, t => Assert.Equal(type, t));
    }

    [Theory]
    [InlineData("Map", false, true, OPTION_CATEGORY.Map)]
    [InlineData("map", true, true, OPTION_CATEGORY.Map)]
    [InlineData("map", false, false, OPTION_CATEGORY._BEGIN)]
    [InlineData("7", false, true, OPTION_CATEGORY.Sensor)]
    [InlineData("99", false, false, OPTION_CATEGORY._BEGIN)]
    public void MParseTakesOnlyDefinedEnumValues(string text, bool ignoreCase, bool ok, OPTION_CATEGORY value)
    {
        using var log = new LogCapture();
        // A name, matched case-insensitively only when asked, or a number is accepted only if it
        // is a defined member: 7 maps to Sensor, while 99 is refused.
        Assert.Equal(ok, MParse.TryParse(text, ignoreCase, out OPTION_CATEGORY result, true));
        Assert.Equal(value, ok ? result : OPTION_CATEGORY._BEGIN);
        // The overload without ignoreCase behaves as the case-sensitive one.
        if (!ignoreCase) Assert.Equal(ok, MParse.TryParse(text, out OPTION_CATEGORY _, true));
        Assert.Empty(log.Lines);   // a failure is logged at level 1, which MLog does not print
    }

    [Fact]
    public void MParseReadsNumbersWithinTheirType()
    {
        Assert.True(MParse.TryParse("42", out int i) && i == 42);
        // Integers reject a decimal point, and out-of-range values such as 300 for byte or 40000
        // for short fail instead of wrapping.
        Assert.False(MParse.TryParse("4.5", out int _));
        Assert.False(MParse.TryParse("300", out byte _));
        // Style and culture are passed through, so hex and exponent forms parse.
        Assert.True(MParse.TryParse("FF", NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte b) && b == 255);
        Assert.True(MParse.TryParse("1e3", NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d == 1000);
        Assert.False(MParse.TryParse("40000", out short _));
        Assert.True(MParse.TryParse("True", out bool t) && t);
    }

    [Theory]
    [InlineData("RUNNING", "Login Status = RUNNING")]
    [InlineData("WAITING", "Login Status = WAITING")]
    [InlineData("STOPPED", null)]
    public void ApiTestScriptLogsTheLoginSessionState(string state, string line)
    {
        using var log = new LogCapture();
        var api = new GameObject("Api").AddComponent<ApiTestScript>();
        api.OnResponseLogin("{\"data\":{\"session_state\":\"" + state + "\"}}", null);
        // Only RUNNING and WAITING produce the status line; STOPPED logs nothing.
        Assert.Equal(line == null ? new string[0] : new[] { line }, log.Lines);
    }
}
