// Stand-in for the LCM library: LCMDataInputStream and LCMDataOutputStream, reading and writing
// the big-endian (network byte order) values of LCM's wire format.
using System;
using System.Buffers.Binary;
using System.IO;

namespace LCM.LCM
{
    public class LCMDataInputStream
    {
        readonly byte[] buf;
        int pos;
        readonly int end;

        public LCMDataInputStream(byte[] buf) : this(buf, 0, buf.Length) { }
        public LCMDataInputStream(byte[] buf, int offset, int len) { this.buf = buf; pos = offset; end = offset + len; }

        ReadOnlySpan<byte> Take(int n)
        {
            if (end - pos < n)
                throw new EndOfStreamException("LCMDataInputStream: end of data");
            pos += n;
            return new ReadOnlySpan<byte>(buf, pos - n, n);
        }

        public int ReadInt32() => BinaryPrimitives.ReadInt32BigEndian(Take(4));
        public long ReadInt64() => BinaryPrimitives.ReadInt64BigEndian(Take(8));
        public double ReadDouble() => BinaryPrimitives.ReadDoubleBigEndian(Take(8));
    }

    public class LCMDataOutputStream
    {
        readonly MemoryStream ms = new MemoryStream();

        public byte[] Buffer => ms.GetBuffer();
        public int Length => (int)ms.Length;

        public void Write(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32BigEndian(b, v); ms.Write(b); }
        public void Write(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64BigEndian(b, v); ms.Write(b); }
        public void Write(double v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteDoubleBigEndian(b, v); ms.Write(b); }
    }
}
