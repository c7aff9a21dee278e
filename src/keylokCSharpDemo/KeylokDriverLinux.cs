/*
 * Linux dongle driver that maps every operation onto one native KFUNC call from the kfunc64
 * library. Each call takes a command number and three arguments. A single shared instance is
 * created on the first read of Instance. ReadSerialNo runs the check and read authorization itself
 * before asking for the number. ReadRegister and ReadCustomSerialNo send their command alone, with
 * no check or authorization step of their own.
 */
using System.Runtime.InteropServices;

namespace keylokCSharpDemo
{
    public class KeylokDriverLinux : KeylokDriverBase
    {
        private static KeylokDriverLinux instance;

        protected KeylokDriverLinux()
        {
        }

        [DllImport("kfunc64", EntryPoint = "KFUNC", CharSet = CharSet.Auto)]
        private static extern uint KFUNC(uint arg1, uint arg2, uint arg3, uint arg4);

        public static KeylokDriverLinux Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new KeylokDriverLinux();
                }
                return instance;
            }
        }

        public override bool IsPresent()
        {
            // The 32-bit result is used as two 16-bit halves, and both halves feed the reply sent
            // in the next call.
            uint check = KFUNC((uint)KLCHECK, (uint)ValidateCode1, (uint)ValidateCode2, (uint)ValidateCode3);
            ushort low = (ushort)(check & 0xffff);
            ushort high = (ushort)(check >> 0x10);
            // Shift amounts are masked to 0..7 and 0..15, which keeps them inside RotateLeft's
            // valid range.
            uint reply = KFUNC((uint)(RotateLeft(low, high & 7) ^ ReadCode3) ^ high, (uint)RotateLeft(high, low & 15), (uint)(low ^ high), 0);
            low = (ushort)(reply & 0xffff);
            high = (ushort)(reply >> 0x10);
            // Presence requires both halves of the second result to equal the two client ID codes.
            if ((low == ClientIDCode1) && (high == ClientIDCode2))
            {
                return true;
            }
            return false;
        }

        public override void Reset()
        {
            KFUNC((uint)TERMINATE, 0, 0, 0);
        }

        public override void GetDongleType()
        {
            // The result is stored in the shared static DongleType instead of being returned.
            DongleType = (int)KFUNC((uint)GETDONGLETYPE, (uint)RandomNumber(0, 0xffff), (uint)RandomNumber(0, 0xffff), (uint)RandomNumber(0, 0xffff));
        }

        public override void AuthorizeRead()
        {
            KFUNC((uint)READAUTH, (uint)ReadCode1, (uint)ReadCode2, (uint)ReadCode3);
        }

        public override ushort ReadSerialNo()
        {
            KFUNC((uint)KLCHECK, (uint)ValidateCode1, (uint)ValidateCode2, (uint)ValidateCode3);
            KFUNC((uint)READAUTH, (uint)ReadCode1, (uint)ReadCode2, (uint)ReadCode3);
            return (ushort)KFUNC((uint)GETSN, 0, 0, 0);
        }

        public override ushort ReadRegister(int reg)
        {
            // Registers 0 through 0x37 (55) are sent on. Any other index returns 0 without a
            // native call, which cannot be told apart from a register that holds 0.
            if ((reg < 0) || (reg > 0x37))
            {
                return 0;
            }
            return (ushort)KFUNC((uint)GETVARWORD, (uint)reg, 0, 0);
        }

        public override ulong ReadCustomSerialNo()
        {
            // The 32-bit native result is widened to ulong, so the upper 32 bits are always zero.
            return KFUNC((uint)GETLONGSN, 0, 0, 0);
        }
    }
}
