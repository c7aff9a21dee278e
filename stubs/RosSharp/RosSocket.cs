// Stand-in for the RosSharp rosbridge client (RosSocket over a WebSocket): connects to a rosbridge server with
// System.Net.WebSockets.ClientWebSocket and speaks rosbridge's JSON operations advertise, publish, subscribe,
// unadvertise, unsubscribe; received "publish" operations go to the topic's handler.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RosSharp.RosBridgeClient
{
    public class RosSocket
    {
        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly ConcurrentDictionary<string, Action<JToken>> handlers = new ConcurrentDictionary<string, Action<JToken>>();
        private readonly object sendLock = new object();

        public RosSocket(string url, int timeoutMs)
        {
            using (var timeout = new CancellationTokenSource(timeoutMs))
                socket.ConnectAsync(new Uri(url), timeout.Token).GetAwaiter().GetResult();
            Task.Run(ReceiveLoop);
        }

        public void Advertise<T>(string topic) where T : Message, new()
        {
            Send(new JObject { ["op"] = "advertise", ["topic"] = topic, ["type"] = new T().RosMessageName });
        }

        /// <summary>
        /// Publish takes the topic name here, while ROS# Publish takes the id that Advertise
        /// returns.
        /// </summary>
        public void Publish(string topic, Message message)
        {
            Send(new JObject { ["op"] = "publish", ["topic"] = topic, ["msg"] = JObject.FromObject(message) });
        }

        public void Subscribe<T>(string topic, Action<T> handler) where T : Message, new()
        {
            // A second Subscribe on the same topic replaces the earlier handler here, and no id is
            // returned; in ROS# each subscription gets its own id and every handler receives the
            // messages.
            handlers[topic] = msg => handler(msg.ToObject<T>());
            Send(new JObject { ["op"] = "subscribe", ["topic"] = topic, ["type"] = new T().RosMessageName });
        }

        public void Unadvertise(string topic)
        {
            Send(new JObject { ["op"] = "unadvertise", ["topic"] = topic });
        }

        public void Unsubscribe(string topic)
        {
            handlers.TryRemove(topic, out _);
            Send(new JObject { ["op"] = "unsubscribe", ["topic"] = topic });
        }

        public void Close()
        {
            try
            {
                using (var timeout = new CancellationTokenSource(1000))
                    socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", timeout.Token).GetAwaiter().GetResult();
            }
            catch (Exception) { }
            cancel.Cancel();
            socket.Dispose();
        }

        private void Send(JObject operation)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(operation.ToString(Formatting.None));
            lock (sendLock)
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, cancel.Token).GetAwaiter().GetResult();
        }

        private async Task ReceiveLoop()
        {
            var buffer = new byte[8192];
            var text = new MemoryStream();
            try
            {
                while (!cancel.IsCancellationRequested)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token);
                    if (result.MessageType == WebSocketMessageType.Close)
                        return;
                    text.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    JObject operation = JObject.Parse(Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length));
                    text.SetLength(0);
                    if ((string)operation["op"] == "publish" && handlers.TryGetValue((string)operation["topic"] ?? "", out Action<JToken> handler))
                        handler(operation["msg"]);
                }
            }
            catch (Exception) { } // socket closed or aborted: the loop ends
        }
    }
}
