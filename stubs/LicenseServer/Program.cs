// Stand-in for the licence server, as a console program: LicenseServer PORT serves 127.0.0.1:PORT
// until the process is ended.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        new LicenseServer().Start(port);
        Console.WriteLine("licence stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
