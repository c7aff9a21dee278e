// The launcher as the player joins it, for tests: a fresh data folder (networkInfo.txt pointing at
// the licence-server stand-in on 127.0.0.1, the cached option list), an empty web root, the scene
// built by the player's SceneBuilder, and the log lines. Dispose stops the scene and the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class LauncherFixture : IDisposable
{
    public const string OptionCsv = "option_id,option_name,option_category,default_value\n";
    public readonly string Root = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));
    public string Data => Path.Combine(Root, "Data");
    public string WebRoot => Path.Combine(Root, "webroot");
    public readonly LicenseServer Server = new LicenseServer();
    public readonly UDPConfig Remote = FreeUdpPorts(); // remote-control ports, none a running player holds
    public readonly List<string> Logs = new List<string>();
    public LauncherScene Scene;
    public bool Quit;

    /// <summary>Makes the data folder; options null leaves the cached option list out.</summary>
    public LauncherFixture(string options = OptionCsv + "10001001,Town,10001,1\n", bool networkInfo = true)
    {
        Directory.CreateDirectory(Path.Combine(Data, "Version"));
        Directory.CreateDirectory(WebRoot);
        int port = FreePort();
        Server.Start(port);
        if (networkInfo) File.WriteAllText(Path.Combine(Data, "networkInfo.txt"), "Connect>true\nip>http://127.0.0.1:" + port + "/");
        if (options != null) File.WriteAllBytes(Path.Combine(Data, "Version", "optionList.byte"), ZipHelper.StringToByte(options));
        Engine.WebRoot = WebRoot;
        Application.quitHandler = () => Quit = true;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string message, string stack, LogType type) { lock (Logs) Logs.Add(message); }
    public bool Logged(string part) { lock (Logs) return Logs.Any(l => l.Contains(part)); }

    /// <summary>Builds the launcher's scene over the data folder.</summary>
    public LauncherScene Start() => Scene = SceneBuilder.Build(Data, Remote);

    public bool Until(Func<bool> condition, float timeout = 10f) => Engine.RunUntil(condition, timeout);

    /// <summary>Runs frames until the launcher's state machine has reached LAUNCHER_START.</summary>
    public bool Started() => Until(() => LauncherManager.instance.lAUNCHER_STATE_TYPE == LAUNCHER_STATE_TYPE.LAUNCHER_START);

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static UDPConfig FreeUdpPorts()
    {
        using var host = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        using var destination = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        return new UDPConfig { hostPort = ((IPEndPoint)host.Client.LocalEndPoint).Port, destinationPort = ((IPEndPoint)destination.Client.LocalEndPoint).Port };
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Clear();
        Server.Stop();
        try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
