// Stand-in for running a rosbridge server: starts the relay on 127.0.0.1 at the given port (default 9090)
// until Ctrl+C.   dotnet run --project stubs/RosBridgeRelay -- 9090
using System;
using System.Threading;

internal static class Program
{
    private static void Main(string[] args)
    {
        var relay = new RosBridgeRelay();
        relay.Start(args.Length > 0 ? int.Parse(args[0]) : 9090);
        Console.WriteLine("rosbridge relay on ws://127.0.0.1:" + relay.Port + " (Ctrl+C stops)");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        stop.Wait();
        relay.Stop();
    }
}
