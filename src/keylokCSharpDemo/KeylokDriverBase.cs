/*
 * Holds the static state and helpers shared by the dongle drivers. The client codes are copied
 * from KLClientCodes, and the command numbers are what a subclass passes as the first argument of
 * its native call. Every operation is virtual and throws here, so callers must use a subclass such
 * as KeylokDriverLinux. All fields are static, so every instance and every subclass share one set
 * of codes, one Random and one DongleType.
 */
namespace keylokCSharpDemo
{
    using System;

    public class KeylokDriverBase
    {
        /// <summary>
        /// Written only by a GetDongleType override. It is zero until that override has run.
        /// </summary>
        public static int DongleType;
        protected static ulong ReturnValue;
        protected static int ReturnValue1;
        protected static int ReturnValue2;
        protected static ushort ValidateCode1;
        protected static ushort ValidateCode2;
        protected static ushort ValidateCode3;
        protected static ushort ClientIDCode1;
        protected static ushort ClientIDCode2;
        protected static ushort ReadCode1;
        protected static ushort ReadCode2;
        protected static ushort ReadCode3;
        protected static ushort WriteCode1;
        protected static ushort WriteCode2;
        protected static ushort WriteCode3;
        /// <summary>
        /// One Random instance serves every RandomNumber call.
        /// </summary>
        protected static Random random;
        /// <summary>
        /// These command numbers are assigned in the static constructor, not at declaration, and
        /// are not readonly, so any subclass can reassign them for all users.
        /// </summary>
        protected static int TERMINATE;
        protected static int KLCHECK;
        protected static int READAUTH;
        protected static int GETSN;
        protected static int GETVARWORD;
        protected static int WRITEAUTH;
        protected static int WRITEVARWORD;
        protected static int DECREMENTMEM;
        protected static int GETEXPDATE;
        protected static int CKLEASEDATE;
        protected static int SETEXPDATE;
        protected static int SETMAXUSERS;
        protected static int GETMAXUSERS;
        protected static int DOREMOTEUPDATE;
        protected static int SETLONGSN;
        protected static int GETABSOLUTEMAXUSERS;
        protected static int GETDONGLETYPE;
        protected static int CKREALCLOCK;
        protected static uint READBLOCK;
        protected static uint WRITEBLOCK;
        protected static short SELECTTARGETSN;
        protected static int GETLONGSN;
        protected static int LEDON;
        protected static int LEDOFF;

        /// <summary>
        /// This runs once, before the first use of any static member. It copies the KLClientCodes
        /// values at that moment, so later changes to KLClientCodes are not seen here.
        /// </summary>
        static KeylokDriverBase()
        {
            ValidateCode1 = KLClientCodes.ValidateCode1;
            ValidateCode2 = KLClientCodes.ValidateCode2;
            ValidateCode3 = KLClientCodes.ValidateCode3;
            ClientIDCode1 = KLClientCodes.ClientIDCode1;
            ClientIDCode2 = KLClientCodes.ClientIDCode2;
            ReadCode1 = KLClientCodes.ReadCode1;
            ReadCode2 = KLClientCodes.ReadCode2;
            ReadCode3 = KLClientCodes.ReadCode3;
            WriteCode1 = KLClientCodes.WriteCode1;
            WriteCode2 = KLClientCodes.WriteCode2;
            WriteCode3 = KLClientCodes.WriteCode3;
            random = new Random();
            TERMINATE = -1;
            KLCHECK = 1;
            READAUTH = 2;
            GETSN = 3;
            GETVARWORD = 4;
            WRITEAUTH = 5;
            WRITEVARWORD = 6;
            DECREMENTMEM = 7;
            GETEXPDATE = 8;
            CKLEASEDATE = 9;
            SETEXPDATE = 10;
            SETMAXUSERS = 11;
            GETMAXUSERS = 12;
            DOREMOTEUPDATE = 0x15;
            SETLONGSN = 0x1f;
            GETABSOLUTEMAXUSERS = 0x20;
            GETDONGLETYPE = 0x21;
            CKREALCLOCK = 0x52;
            READBLOCK = 0x54;
            WRITEBLOCK = 0x55;
            SELECTTARGETSN = 0x58;
            GETLONGSN = 0x59;
            // 90 is written in decimal but equals 0x5a, which sits between GETLONGSN and LEDOFF.
            LEDON = 90;
            LEDOFF = 0x5b;
        }

        protected static int RandomNumber(int min, int max)
        {
            // Random.Next excludes max, so RandomNumber(0, 0xffff) gives 0 through 0xfffe.
            return random.Next(min, max);
        }

        /// <summary>
        /// This is a 16-bit left rotation, valid for n from 0 to 16. For example, val 0x8001 with n
        /// 1 gives num 0x10002, so the low part is 0x0002, the carried bit is 1, and the result is
        /// 0x0003.
        /// </summary>
        protected static ushort RotateLeft(ushort val, int n)
        {
            int num = val << n;
            return (ushort) ((num & 0xffff) | (num >> 0x10));
        }

        /// <summary>
        /// The base versions fail on purpose, so calling through a plain KeylokDriverBase always
        /// throws.
        /// </summary>
        public virtual bool IsPresent()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.IsPresent: This method must be overriden!");
        }

        public virtual ulong ReadCustomSerialNo()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.ReadCustomSerialNo: This method must be overriden!");
        }

        public virtual void AuthorizeRead()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.AuthorizeRead: This method must be overriden!");
        }

        public virtual void GetDongleType()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.GetDongleType: This method must be overriden!");
        }

        public virtual ushort ReadRegister(int reg)
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.ReadRegister: This method must be overriden!");
        }

        public virtual ushort ReadSerialNo()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.ReadCustomSerialNo: This method must be overriden!");
        }

        public virtual void Reset()
        {
            throw new Exception("[ERROR] @ KeylokDriverBase.Reset: This method must be overriden!");
        }
    }
}
