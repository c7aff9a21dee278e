// Stand-in for a rosbridge server (rosbridge_websocket), for tries and tests: a WebSocket server on 127.0.0.1 only
// that relays rosbridge "publish" operations to the clients that "subscribe"d to the topic.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public class RosBridgeRelay
{
    private TcpListener listener;
    private readonly ConcurrentDictionary<Client, bool> clients = new ConcurrentDictionary<Client, bool>();

    private class Client
    {
        public WebSocket Socket;
        public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1);
        public readonly ConcurrentDictionary<string, bool> Topics = new ConcurrentDictionary<string, bool>();
    }

    public int Port { get; private set; }

    // port 0 picks a free port (see Port)
    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    public void Stop()
    {
        listener.Stop();
        foreach (Client client in clients.Keys)
            client.Socket.Abort();
        clients.Clear();
    }

    private async Task AcceptLoop()
    {
        try
        {
            while (true)
            {
                TcpClient tcp = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(tcp));
            }
        }
        catch (Exception) { } // listener stopped
    }

    private async Task Serve(TcpClient tcp)
    {
        using (tcp)
        {
            NetworkStream stream = tcp.GetStream();
            string key = await ReadHandshake(stream);
            if (key == null)
                return;
            string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            await stream.WriteAsync(reply, 0, reply.Length);

            var self = new Client { Socket = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30)) };
            clients[self] = true;
            var buffer = new byte[8192];
            var text = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await self.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), default);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    text.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    byte[] message = text.ToArray();
                    text.SetLength(0);
                    JObject operation = JObject.Parse(Encoding.UTF8.GetString(message));
                    string topic = (string)operation["topic"] ?? "";
                    // Only subscribe, unsubscribe and publish are acted on: the type field,
                    // advertise, unadvertise and other rosbridge operations such as call_service
                    // are ignored and get no answer, where a rosbridge server handles them. A
                    // publish reaches subscribers as the publisher's own JSON text, not as a
                    // message the server builds anew.
                    switch ((string)operation["op"])
                    {
                        case "subscribe": self.Topics[topic] = true; break;
                        case "unsubscribe": self.Topics.TryRemove(topic, out _); break;
                        case "publish":
                            foreach (Client client in clients.Keys)
                                if (client.Topics.ContainsKey(topic))
                                    await Send(client, message);
                            break;
                    }
                }
            }
            catch (Exception) { } // client gone or relay stopped
            clients.TryRemove(self, out _);
            self.Socket.Dispose();
        }
    }

    private static async Task Send(Client client, byte[] message)
    {
        await client.SendLock.WaitAsync();
        try
        {
            await client.Socket.SendAsync(new ArraySegment<byte>(message), WebSocketMessageType.Text, true, default);
        }
        catch (Exception) { } // that subscriber is gone
        finally
        {
            client.SendLock.Release();
        }
    }

    // reads the HTTP upgrade request; returns its Sec-WebSocket-Key
    private static async Task<string> ReadHandshake(NetworkStream stream)
    {
        var request = new StringBuilder();
        var b = new byte[1];
        while (!request.ToString().EndsWith("\r\n\r\n"))
        {
            if (await stream.ReadAsync(b, 0, 1) == 0)
                return null;
            request.Append((char)b[0]);
        }
        foreach (string line in request.ToString().Split("\r\n"))
            if (line.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                return line.Substring(line.IndexOf(':') + 1).Trim();
        return null;
    }
}
