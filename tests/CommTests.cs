// TcpTestScript with CTCP against a test listener on 127.0.0.1:13001, LcmTestScript in a scene.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Log lines of a test without the launcher's scene, from its own thread (the player loop's), not
/// from socket callbacks earlier tests left behind; Dispose empties the scene.</summary>
public class LogCapture : IDisposable
{
    public readonly List<string> Lines = new List<string>();
    public readonly List<LogType> Types = new List<LogType>();
    readonly int m_Thread = Environment.CurrentManagedThreadId;
    public LogCapture() { Application.logMessageReceived += OnLog; }
    void OnLog(string message, string stack, LogType type) { if (Environment.CurrentManagedThreadId == m_Thread) lock (Lines) { Lines.Add(message); Types.Add(type); } }
    public bool Has(string line) { lock (Lines) return Lines.Contains(line); }
    public void Dispose() { Application.logMessageReceived -= OnLog; Engine.Clear(); }
}

public class CommTests
{
    static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    [Fact]
    public void TcpTestScriptSendsItsPacketAndQueuesTheReply()
    {
        var listener = new TcpListener(IPAddress.Loopback, 13001);
        listener.Start();
        using var log = new LogCapture();
        try
        {
            var script = new GameObject("Tcp").AddComponent<TcpTestScript>();
            var accept = listener.AcceptTcpClientAsync();
            Assert.True(Engine.RunUntil(() => accept.IsCompleted && log.Has("co_checksocket")));
            using var client = accept.Result;
            var stream = client.GetStream();

            // CTCP puts the length before the script's text, big-endian as its receive side reads it.
            byte[] packet = new byte[14];
            stream.ReadExactly(packet);
            Assert.Equal(10, BinaryPrimitives.ReadInt32BigEndian(packet));
            Assert.Equal("{\"test\":1}", Encoding.UTF8.GetString(packet, 4, 10));

            // CTCP reads the length big-endian; the reply comes in pieces.
            stream.Write(new byte[] { 0, 0 });
            Thread.Sleep(50);
            stream.Write(new byte[] { 0, 2, (byte)'o' });
            Thread.Sleep(50);
            stream.Write(new byte[] { (byte)'k' });
            Assert.True(Engine.RunUntil(() => log.Has("CheckSocket Process")));
            Assert.Single(log.Lines, "PopCommand - messageQueue.Count : 1");

            // The peer closes: CTCP lets go of the socket.
            client.Client.Shutdown(SocketShutdown.Send);
            CTCP tcp = Field<CTCP>(script, "tcp");
            Assert.True(Engine.RunUntil(() => tcp.tcpSocket == null, 2));
            Assert.False(tcp.IsCommConnected());
        }
        finally { listener.Stop(); }
    }

    [Fact]
    public void CtcpWithNothingListeningStaysUnconnected()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        CTCP tcp = new CTCP();
        tcp.Connect(new TcpHandlerConfig { destPort = port });
        Assert.False(tcp.IsCommConnected());
        Thread.Sleep(200); // the refused connect's callback runs
        Assert.False(tcp.IsCommConnected());
        tcp.Disconnect();
    }

    [Fact]
    public void LcmTestScriptLogsEachTimestampItPublishes()
    {
        using var log = new LogCapture();
        var script = new GameObject("Lcm").AddComponent<LcmTestScript>();
        for (int i = 0; i < 3; i++) Engine.Tick(1f / 30);
        Field<CLcmHandler<solvotix.timestamp>>(script, "lcmSubscriber").Disconnect();
        Assert.Equal(new[] { "Received Data: 1", "Received Data: 2", "Received Data: 3" }, log.Lines);
    }
}
