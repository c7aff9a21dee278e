// Remote control: a controller of the test's own on 127.0.0.1 sends commands to the launcher's
// SimulatorControlManager and reads its answers.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class RemoteControlTests
{
    /// <summary>
    /// Version is installed by WebRootData.Install in the tests that select it, so SIMULATOR_SELECT
    /// of it finds a build, and the selection answer echoes it back as its option string.
    /// </summary>
    const string Version = "1.0.230101.1", Options = WebRootData.OptionCsv;

    /// <summary>
    /// Plays the remote side on loopback: it listens on the port the launcher answers to and sends
    /// to the port the launcher listens on.
    /// </summary>
    class Controller : IDisposable
    {
        readonly LauncherFixture f;
        readonly UdpClient udp;
        public Controller(LauncherFixture fixture)
        {
            f = fixture;
            // Binding destinationPort claims the answer port for the test, so a controller has to
            // exist before a command is sent, or the answer datagram has no receiver.
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, f.Remote.destinationPort));
        }
        public void Send(LAUNCHER_COMMAND command, string option = "")
        {
            // A command packet is the command as two bytes in the machine's byte order, followed
            // by the option's UTF-8 bytes with no length or terminator; LOGIN with "tester/secret"
            // gives 2 + 13 = 15 bytes.
            var packet = BitConverter.GetBytes((short)command).Concat(Encoding.UTF8.GetBytes(option)).ToArray();
            udp.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, f.Remote.hostPort));
        }
        /// <summary>The next answer: stage, status, command, option, result.</summary>
        public (LAUNCHER_STAGE stage, LAUNCHER_STATUS2 status, LAUNCHER_COMMAND command, string option, CONTROL_RESULT result) Answer()
        {
            // Until polls the engine until a datagram is queued or time runs out, so a silent
            // launcher fails here instead of blocking in Receive.
            Assert.True(f.Until(() => udp.Available > 0), "no answer");
            IPEndPoint from = null;
            var d = udp.Receive(ref from);
            Assert.Equal((byte)PLATFORM.LAUNCHER, d[0]);
            // An answer is platform, stage, status, a two-byte command at offsets 3 and 4, the
            // option, then one result byte; the option is everything in between, so for Version
            // (12 bytes) an 18-byte datagram gives GetString(d, 5, 12), and an empty option gives
            // 6 bytes and a count of 0.
            return ((LAUNCHER_STAGE)d[1], (LAUNCHER_STATUS2)d[2], (LAUNCHER_COMMAND)BitConverter.ToInt16(d, 3),
                Encoding.UTF8.GetString(d, 5, d.Length - 6), (CONTROL_RESULT)d[d.Length - 1]);
        }
        public void Dispose() => udp.Dispose();
    }

    /// <summary>Starts the launcher and, behind the check, does what a login does: user info, options, SIMULATOR open.</summary>
    static void LoggedIn(LauncherFixture f)
    {
        f.Start();
        Assert.True(f.Started());
        // Passes a far-ahead maintenance time and opens only the Town option; Engine.Run(0.5f)
        // then lets the scene take in this state before a test builds its controller.
        WebRootData.OpenSimulator("2099-01-01 00:00:00", WebRootData.Town);
        Engine.Run(0.5f);
    }

    [Fact]
    public void LoginWaitsForStartUpAndPostsTheCredentials()
    {
        using var f = new LauncherFixture();
        f.Start();
        Assert.True(f.Started());
        // Holding the state machine at _END keeps the queued LOGIN commands waiting, which the 0.5
        // wait below checks: no request while it is held.
        LauncherManager.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE._END;
        using var c = new Controller(f);
        // A LOGIN option without a slash yields no request, so once the state returns to
        // LAUNCHER_START, Assert.Single sees only the tester/secret login.
        c.Send(LAUNCHER_COMMAND.LOGIN, "no-slash");
        c.Send(LAUNCHER_COMMAND.LOGIN, "tester/secret");
        Assert.False(f.Until(() => f.Server.Requests.Any(), 0.5f));
        LauncherManager.instance.lAUNCHER_STATE_TYPE = LAUNCHER_STATE_TYPE.LAUNCHER_START;
        Assert.True(f.Until(() => f.Server.Requests.Any()));
        var login = Assert.Single(f.Server.Requests);
        Assert.Equal("/auth/launcher/userlogin", login.Path);
        Assert.Equal("tester", login.Form["user_name"]);
        Assert.True(f.Until(() => f.Scene.Screen().Contains("SUBSCRIBE_EXPIRE")));
    }

    [Fact]
    public void SelectChoosesAnInstalledVersion()
    {
        using var f = new LauncherFixture(Options);
        WebRootData.Install(f.Data, Version);
        LoggedIn(f);
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.SIMULATOR_SELECT, Version);
        var a = c.Answer();
        Assert.Equal((LAUNCHER_STAGE.LOGIN_SUCCESS, LAUNCHER_STATUS2.VERSION_FIND, LAUNCHER_COMMAND.SIMULATOR_SELECT, Version, CONTROL_RESULT.success), a);
        // m_SelectParam is read by name through SceneBuilder.Get, so renaming the field breaks
        // this lookup.
        var selected = (UISimulator.SimulatorParam)SceneBuilder.Get(f.Scene.Dialog(UI_TYPE.SIMULATOR), "m_SelectParam");
        Assert.Equal(Version, selected.strVersion);
    }

    [Fact]
    public void SelectOfAnUnknownVersionIsAVersionError()
    {
        using var f = new LauncherFixture(Options);
        LoggedIn(f);
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.SIMULATOR_SELECT, "9.9.9");
        Assert.Equal(CONTROL_RESULT.Simulator_version_error, c.Answer().result);
    }

    [Fact]
    public void InstallWithNothingSelectedAnswersNoSimulator()
    {
        using var f = new LauncherFixture(Options);
        LoggedIn(f);
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.SIMULATOR_INSTALL);
        var a = c.Answer();
        Assert.Equal((LAUNCHER_COMMAND.SIMULATOR_INSTALL, CONTROL_RESULT.No_simulator_installed), (a.command, a.result));
    }

    [Fact]
    public void ExeStartsTheSimulatorAndTheSocketIsFreeWhileItRuns()
    {
        using var f = new LauncherFixture(Options);
        WebRootData.Install(f.Data, Version);
        var marker = Path.Combine(f.Data, "Project", "Simulator", WebRootData.SimulatorName(Version), "ran");
        LoggedIn(f);
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.SIMULATOR_SELECT, Version);
        c.Answer();
        c.Send(LAUNCHER_COMMAND.SIMULATOR_EXE);
        var a = c.Answer();
        Assert.Equal((LAUNCHER_COMMAND.SIMULATOR_EXE, CONTROL_RESULT.success), (a.command, a.result));
        // The EXE answer arrives twice with identical fields, and the next read is the answer sent
        // when the simulator exits.
        Assert.Equal(a, c.Answer()); // LauncherManager.SimulatorStart sends the state once more
        Assert.True(f.Until(() => File.Exists(marker)));
        // Binding hostPort succeeds only while the launcher has its command socket closed; the
        // using block releases it at once so the launcher can bind again.
        using (new UdpClient(new IPEndPoint(IPAddress.Loopback, f.Remote.hostPort))) { } // released: the port binds
        var back = c.Answer(); // opened again when the simulator exits, telling its state
        Assert.Equal(LAUNCHER_STATUS2.SIMULATORQUITSUCCES, back.status);
        // Once the simulator has quit, the launcher holds hostPort again, so a second bind fails.
        Assert.Throws<SocketException>(() => new UdpClient(new IPEndPoint(IPAddress.Loopback, f.Remote.hostPort)));
    }

    [Fact]
    public void LogoutShowsTheLoginPageAndIsAnsweredAsLogout()
    {
        using var f = new LauncherFixture(Options);
        LoggedIn(f);
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.LAUNCHER_LOGOUT);
        var a = c.Answer();
        Assert.Equal((LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LAUNCHER_LOGOUT, CONTROL_RESULT.success), (a.stage, a.command, a.result));
        Assert.False(f.Scene.Dialog(UI_TYPE.SIMULATOR).gameObject.activeSelf);
        Assert.Contains("[LoginPage/ID]", f.Scene.Screen());
    }

    [Fact]
    public void QuitEndsThePlayer()
    {
        using var f = new LauncherFixture();
        f.Start();
        using var c = new Controller(f);
        c.Send(LAUNCHER_COMMAND.LAUNCHER_QUIT);
        // LAUNCHER_QUIT is obeyed right after Start, with no login and no option list in the
        // fixture.
        Assert.True(f.Until(() => f.Quit));
    }
}
