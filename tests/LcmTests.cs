/*
 * Checks the LCM layer the comm scripts use. Two CLcmHandler instances on one channel pass
 * timestamp messages in order, and the timestamp type encodes to a fixed big-endian layout behind
 * a fingerprint and refuses a changed one. URLParser splits an LCM URL into protocol, network and
 * query options.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Numerics;
using LCM.LCM;
using Xunit;

public class LcmTests
{
    static byte[] Encode(solvotix.timestamp t)
    {
        LCMDataOutputStream outs = new LCMDataOutputStream();
        t.Encode(outs);
        // The stream's Length bounds the copy because its Buffer can be longer than the bytes
        // written.
        return outs.Buffer.AsSpan(0, outs.Length).ToArray();
    }

    [Fact]
    public void HandlerCarriesTimestampFromPublisherToSubscriber()
    {
        // One config object reused for both handlers, as LcmTestScript does.
        LcmHandlerConfig config = new LcmHandlerConfig { Channel = "UnityTest", handlerType = LcmHandlerType.Publisher };
        CLcmHandler<solvotix.timestamp> publisher = new CLcmHandler<solvotix.timestamp>();
        CLcmHandler<solvotix.timestamp> subscriber = new CLcmHandler<solvotix.timestamp>();
        publisher.Connect(config);
        // The publisher keeps publishing after this change, as the later asserts show, so its role
        // is fixed when Connect runs.
        config.handlerType = LcmHandlerType.Subscriber;
        subscriber.Connect(config);

        LCMDataInputStream ins = null;
        // Nothing is queued before a publish, so the read returns false.
        Assert.False(subscriber.ReadMessage(ref ins));
        Assert.True(publisher.WriteMessage(new solvotix.timestamp { year = 2024, month = 5, day = 17, utc_time_zone = 9, mtime = 12.5 }));
        Assert.True(publisher.WriteMessage(new solvotix.timestamp { month = 6 }));

        // The raw read yields an input stream that the timestamp constructor decodes, while the
        // typed ref overload decodes the next message itself.
        Assert.True(subscriber.ReadMessage(ref ins));
        solvotix.timestamp received = new solvotix.timestamp(ins);
        Assert.Equal((2024, 5, 17, 9, 12.5), (received.year, received.month, received.day, received.utc_time_zone, received.mtime));
        solvotix.timestamp second = null;
        Assert.True(subscriber.ReadMessage(ref second));
        Assert.Equal(6, second.month);
        Assert.False(subscriber.ReadMessage(ref ins));

        // A disconnected subscriber receives nothing new, and a disconnected publisher's
        // WriteMessage returns false.
        subscriber.Disconnect();
        publisher.WriteMessage(new solvotix.timestamp());
        Assert.False(subscriber.ReadMessage(ref ins));
        publisher.Disconnect();
        Assert.False(publisher.WriteMessage(new solvotix.timestamp()));
    }

    [Fact]
    public void TimestampEncodesBigEndianAfterFingerprint()
    {
        byte[] data = Encode(new solvotix.timestamp { year = 2024, month = 2, day = 29, utc_time_zone = -5, mtime = 1.5 });

        // The layout is an 8-byte fingerprint, four 4-byte big-endian ints (year, month, day,
        // utc_time_zone) and an 8-byte double: 8 + 16 + 8 = 32.
        Assert.Equal(32, data.Length);
        // The fingerprint written is the base value rotated left by one bit.
        Assert.Equal(BitOperations.RotateLeft(solvotix.timestamp.LCM_FINGERPRINT_BASE, 1), BinaryPrimitives.ReadUInt64BigEndian(data));
        // 2024 is 0x07E8, and -5 in two's complement is FFFFFFFB.
        Assert.Equal(new byte[] { 0, 0, 0x07, 0xE8, 0, 0, 0, 2, 0, 0, 0, 29, 0xFF, 0xFF, 0xFF, 0xFB }, data[8..24]);
        Assert.Equal(new byte[] { 0x3F, 0xF8, 0, 0, 0, 0, 0, 0 }, data[24..]);
    }

    [Fact]
    public void TimestampRefusesBadFingerprint()
    {
        byte[] data = Encode(new solvotix.timestamp { year = 2024 });
        // Flipping one bit in the fingerprint's last byte makes decoding throw IOException.
        data[7] ^= 1;
        Assert.Throws<IOException>(() => new solvotix.timestamp(data));
    }

    [Theory]
    [InlineData("://net")]
    [InlineData("udpm://net?protocol=tcpq")]
    public void UrlParserRejectsInvalidUrl(string url)
    {
        Assert.Throws<ArgumentException>(() => new URLParser(url));
    }

    [Fact]
    public void UrlParserReadsNetworkAndSkipsBadPairs()
    {
        // Pairs without = (flag) or with two (a=b=c) are dropped; the typed Get overloads convert
        // the value or fall back to the default.
        URLParser up = new URLParser("udpm://239.255.76.67:7667?ttl=1&flag&a=b=c&recv=1&send=0&rate=0.5");
        Assert.Equal("udpm", up.Get("protocol"));
        Assert.Equal("239.255.76.67:7667", up.Get("network"));
        Assert.Equal(1, up.Get("ttl", 0));
        Assert.True(up.Get("recv", false));
        Assert.False(up.Get("send", true));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A culture with a decimal comma shows that the number is parsed independently of culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Equal(0.5, up.Get("rate", 0.0)); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Null(up.Get("flag"));
        Assert.Null(up.Get("a"));

        // An empty network part reads as null, and the two-argument Get returns its default
        // instead.
        URLParser noNetwork = new URLParser("memq://?ttl=0");
        Assert.Null(noNetwork.Get("network"));
        Assert.Equal("local", noNetwork.Get("network", "local"));
    }
}
