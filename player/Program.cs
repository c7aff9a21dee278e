// The player: does the host's part for the launcher's scripts. It builds the launcher's scene,
// runs the player loop of the engine stand-in at Application.targetFrameRate and takes the
// user's input, one command a line, from standard input:
//   click PATH | type PATH TEXT | choose PATH INDEX | key Return|Escape|Tab | wait SECONDS | screen | add TYPE | quit
// PATH names a GameObject by the names from its dialog down, e.g. MAIN/LoginPage/SignIn/m_btnLogin;
// the second and later of same-named siblings are NAME#2, NAME#3. add TYPE puts a script into the scene.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Player DATA_FOLDER [REMOTE_HOST_PORT REMOTE_DESTINATION_PORT]");
            return 2;
        }
        var scene = SceneBuilder.Build(args[0], args.Length > 2 ? new UDPConfig { hostPort = int.Parse(args[1]), destinationPort = int.Parse(args[2]) } : null);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Tick((float)(now - last));
            last = now;
            if (now >= waitUntil)
            {
                if (lines.TryTake(out var line))
                {
                    var wait = scene.Run(line);
                    if (wait < 0) break;
                    waitUntil = now + wait;
                }
                else if (lines.IsCompleted) break;
            }
            Thread.Sleep(Math.Max(1, 1000 / Math.Max(1, Application.targetFrameRate)));
        }
        Application.Quit();
        return 0;
    }
}
