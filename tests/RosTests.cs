/*
 * Sends one message per handler kind from a publisher handler to a subscriber handler on topic
 * "/j17" through a local rosbridge relay, and checks what arrives. The theory picks the handler
 * pair, the message and a check delegate for each kind; the GPS check is empty, so that case only
 * proves that some message came through. RoundTrip connects the subscriber before the publisher,
 * writes until the subscriber reads, runs the check, and then reconnects the publisher with
 * publishing switched off. The relay is started with port 0, its real port is read from Port, and
 * it is stopped in the finally block even when an assertion fails.
 */
using System;
using System.Threading;
using RosSharp.RosBridgeClient;
using RosSharp.RosBridgeClient.MessageTypes.SOLVOTIX;
using RosSharp.RosBridgeClient.MessageTypes.Sensor;
using Xunit;

public class RosTests
{
    // A publisher and a subscriber of each handler meet through the rosbridge relay on 127.0.0.1.
    // Rules: ReadMessage is false while nothing came; the publisher's frameID goes into the header of messages that have one.
    [Theory]
    [InlineData("gps"), InlineData("lidar"), InlineData("image")]
    public void J17_RosHandlers_MeetThroughRelay(string kind)
    {
        var relay = new RosBridgeRelay();
        relay.Start(0);
        try
        {
            byte[] data = { 1, 2, 3, 250 };
            if (kind == "gps")
                RoundTrip(new CRosGPSHandler(), new CRosGPSHandler(), new SolvotixGPSMessage(), relay.Port, got => { });
            else if (kind == "lidar")
                RoundTrip(new CRosLidar3DHandler(), new CRosLidar3DHandler(),
                    new PointCloud2 { width = 1, height = 1, point_step = 4, row_step = 4, data = data, fields = new[] { new PointField { name = "intensity", datatype = 7, count = 1 } } },
                    relay.Port, got =>
                    {
                        Assert.Equal("sensor_frame", got.header.frame_id);
                        Assert.Equal(data, got.data);
                        Assert.Equal("intensity", got.fields[0].name);
                    });
            else
                RoundTrip(new CRosCompImageHandler(), new CRosCompImageHandler(),
                    new CompressedImage { format = "jpeg", data = data, header = { frame_id = "old_frame" } },
                    relay.Port, got =>
                    {
                        Assert.Equal("sensor_frame", got.header.frame_id);
                        Assert.Equal("jpeg", got.format);
                        Assert.Equal(data, got.data);
                    });
        }
        finally
        {
            relay.Stop();
        }
    }

    static void RoundTrip<T>(CRosHandler<T> publisher, CRosHandler<T> subscriber, T message, int port, Action<T> check) where T : Message, new()
    {
        string url = "ws://127.0.0.1:" + port;
        subscriber.Connect(new RosHandlerConfg(RosHandlerType.Subscriber, "/j17") { RosBridgeServerUrl = url, ConnectionTimeout = 5000 });
        // Only the publisher's config carries the frame id "sensor_frame", which the lidar and
        // image checks expect in the received header; the image message's own "old_frame" is
        // replaced.
        publisher.Connect(new RosHandlerConfg(RosHandlerType.Publisher, "/j17", "sensor_frame") { RosBridgeServerUrl = url, ConnectionTimeout = 5000 });
        try
        {
            Assert.True(subscriber.IsCommConnected() && publisher.IsCommConnected());
            T got = null;
            // Before any write, a read without the second flag must find nothing.
            Assert.False(subscriber.ReadMessage(ref got));
            DateTime deadline = DateTime.UtcNow.AddSeconds(5);
            // Each pass reads first and writes only when nothing came, every 20 ms for at most 5
            // seconds; on timeout got stays null and NotNull fails.
            while (!subscriber.ReadMessage(ref got, true) && DateTime.UtcNow < deadline)
            {
                Assert.True(publisher.WriteMessage(message));
                Thread.Sleep(20);
            }
            Assert.NotNull(got);
            check(got);
            publisher.Reconnect(new RosHandlerConfg(RosHandlerType.Publisher, "/j17", "", "", false) { RosBridgeServerUrl = url, ConnectionTimeout = 5000 });
            Assert.False(publisher.WriteMessage(message));   // RosMessageOnOff off: nothing is published
        }
        finally
        {
            // Both handlers are disconnected in finally, so a failed assertion still closes their
            // connections before the relay stops.
            publisher.Disconnect();
            subscriber.Disconnect();
        }
    }
}
