/*
 * Checks the serial-port wrapper, the buffered packet parser, the fixed-size byte buffer and the
 * point record decoder. The serial cases use port names that do not exist, so no device is needed.
 * The parser cases give the parser a callback that accepts 4-byte frames and records each match in
 * a list.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using SOLVOTIX.IO;
using Xunit;

public class CommParsingTests
{
    [Fact]
    public void SerialWithMissingPortStaysUnconnected()
    {
        // Before Connect there is no port object, so reading and writing throw
        // NullReferenceException.
        CSerial serial = new CSerial();
        byte[] buffer = new byte[1024];
        Assert.Throws<NullReferenceException>(() => serial.ReadMessage(ref buffer));
        Assert.Throws<NullReferenceException>(() => serial.WriteMessage(new byte[] { 1 }));

        serial.Connect(new SerialConfig { portName = "/dev/ttyNoSuchPort0" });
        Assert.False(serial.IsCommConnected());
        // The port was made but never opened: writing reports failure, reading throws.
        Assert.False(serial.WriteMessage(new byte[] { 1 }));
        Assert.Throws<InvalidOperationException>(() => serial.ReadMessage(ref buffer));
    }

    [Fact]
    public void SerialConfigSetsPort()
    {
        SerialConfig config = new SerialConfig { portName = "/dev/ttyNoSuchPort1", baudRate = 115200, parity = Parity.Even,
            portDataBits = 7, stopBits = StopBits.Two, handshake = Handshake.RequestToSend };
        SerialPort port = new SerialPort();
        config.SetSerialPort(port);
        Assert.Equal(("/dev/ttyNoSuchPort1", 115200, Parity.Even, 7, StopBits.Two, Handshake.RequestToSend),
            (port.PortName, port.BaudRate, port.Parity, port.DataBits, port.StopBits, port.Handshake));
    }

    // Packets are 4 bytes: 0xAA, two data bytes, 0x55.
    static BufferedParser MakeParser(List<byte[]> found) => new BufferedParser(16, 4, (buf, start) =>
    {
        // Returns the start index for a match and -1 otherwise; a match is copied out before
        // returning.
        if (buf[start] != 0xAA || buf[start + 3] != 0x55)
            return -1;
        found.Add(buf[start..(start + 4)]);
        return start;
    });

    [Fact]
    public void BufferedParserTakesNewestPacketAcrossPushes()
    {
        List<byte[]> found = new List<byte[]>();
        BufferedParser parser = MakeParser(found);

        // After both pushes the buffer holds 9 AA 1 2 55 AA 3 4 55 AA 5. Two frames are complete,
        // and Parse reports only the newer one, AA 3 4 55.
        parser.PushReceivedDataToBuf(new byte[] { 9, 0xAA, 1, 2, 0x55, 0xAA, 3 });
        parser.PushReceivedDataToBuf(new byte[] { 4, 0x55, 0xAA, 5 });
        Assert.True(parser.Parse());
        Assert.Equal(new byte[] { 0xAA, 3, 4, 0x55 }, Assert.Single(found));

        // Only the bytes after the packet stay; they complete with the next push.
        Assert.False(parser.Parse());
        // Adding 6 55 to the kept AA 5 completes AA 5 6 55.
        parser.PushReceivedDataToBuf(new byte[] { 6, 0x55 });
        Assert.True(parser.Parse());
        Assert.Equal(new byte[] { 0xAA, 5, 6, 0x55 }, found[1]);
        // Nothing is left after the last frame.
        Assert.False(parser.IsThereEnoughDataToParse());
    }

    [Fact]
    public void BufferedParserClearsWhenNothingMatches()
    {
        List<byte[]> found = new List<byte[]>();
        BufferedParser parser = MakeParser(found);

        parser.PushReceivedDataToBuf(new byte[] { 7, 0xAA, 8, 9 });
        // The bytes 7 AA 8 9 hold only one 4-byte window, which starts with 7, so no frame matches
        // and the bytes are dropped.
        Assert.False(parser.Parse());
        // Had the bytes stayed, 0xAA 8 9 0x55 would now match.
        parser.PushReceivedDataToBuf(new byte[] { 0x55 });
        Assert.False(parser.Parse());
        Assert.Empty(found);
    }

    [Fact]
    public void SimpleBufferRemoveUntilShiftsRest()
    {
        SimpleBuffer buffer = new SimpleBuffer(12);
        buffer.PushBack(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        // Removes indexes 0 to 3, four bytes, which leaves 10 - 4 = 6.
        buffer.RemoveUntil(3);
        Assert.Equal(6, buffer.Size);
        // Slots past the new Size keep their former bytes.
        Assert.Equal(new byte[] { 4, 5, 6, 7, 8, 9, 6, 7, 8, 9, 0, 0 }, buffer.Data);
    }

    [Theory]
    [InlineData(13, 0)]
    [InlineData(5, 8)]
    public void SimpleBufferRefusesChunkBeyondCapacity(int chunk, int alreadyIn)
    {
        SimpleBuffer buffer = new SimpleBuffer(12);
        buffer.PushBack(new byte[alreadyIn]);
        Assert.Throws<ArgumentException>(() => buffer.PushBack(new byte[chunk]));
        Assert.Equal(alreadyIn, buffer.Size);
    }

    [Fact]
    public void PcdPointDecodesFromOffset()
    {
        List<byte> bytes = new List<byte> { 0xEE, 0xEE };
        // Eight 16-bit values follow two filler bytes, 16 bytes in all, written in the host's byte
        // order.
        foreach (short v in new short[] { 1234, -250, 0, -1, 7, unchecked((short)0xFFFF), 1, 300 })
            bytes.AddRange(BitConverter.GetBytes(v));

        PcdPointXYZIEHVR p = new PcdPointXYZIEHVR();
        p.SetDataFromBytes(bytes.ToArray(), 2);
        // x, y and z are scaled by 1/100, so 1234 gives 12.34. i and e stay signed, and h, v and r
        // are unsigned, so 0xFFFF reads 65535.
        Assert.Equal((12.34f, -2.5f, 0f, (short)-1, (short)7, (ushort)0xFFFF, (ushort)1, (ushort)300), (p.x, p.y, p.z, p.i, p.e, p.h, p.v, p.r));
    }

    [Fact]
    public void PcdPointRefusesShortInput()
    {
        // From offset 5, a 20-byte array has 15 bytes left, one short of the 16 a point needs.
        Assert.Throws<ArgumentException>(() => new PcdPointXYZIEHVR().SetDataFromBytes(new byte[20], 5));
    }
}
