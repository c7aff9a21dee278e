/*
 * Fixed 16-byte point record: eight 16-bit fields decoded from a byte array at an offset, with the
 * positions scaled from hundredths to floats.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct PcdPointXYZIEHVR
{
    public float x, y, z;
    public short i, e;
    public ushort h, v, r;

    public void SetDataFromBytes(byte[] b, int offset)
    {
        if (b.Length - offset < 16)
            throw new System.ArgumentException(string.Format(
                "[ERROR] PcdPointXYZIEHVR.SetDataFromBytes :Input data must be length 16 (current input is length {0})", b.Length));

        // Coordinates arrive as signed hundredths, so raw 1234 becomes 12.34f. BitConverter reads
        // the bytes in the machine's byte order.
        this.x = BitConverter.ToInt16(b, 0 + offset) / 100.0f;
        this.y = BitConverter.ToInt16(b, 2 + offset) / 100.0f;
        this.z = BitConverter.ToInt16(b, 4 + offset) / 100.0f;
        this.i = BitConverter.ToInt16(b, 6 + offset);
        this.e = BitConverter.ToInt16(b, 8 + offset);
        this.h = BitConverter.ToUInt16(b, 10 + offset);
        this.v = BitConverter.ToUInt16(b, 12 + offset);
        this.r = BitConverter.ToUInt16(b, 14 + offset);
    }

    public override string ToString()
    {
        // Reverses the scaling for display, so x = 12.34 prints as 0x04D2.
        return string.Format("x = 0x{0:X4}, y = 0x{1:X4}, z = 0x{2:X4} | i = 0x{3:X4}, e = 0x{4:X4}, h = 0x{5:X4}, v = 0x{6:X4}, r = 0x{7:X4}",
            (short)Math.Round(x * 100.0f), (short)Math.Round(y * 100.0f), (short)Math.Round(z * 100.0f), i, e, h, v, r);
    }
}
