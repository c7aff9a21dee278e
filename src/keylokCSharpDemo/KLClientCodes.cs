/*
 * Supplies the client codes that KeylokDriverBase's static constructor copies once into its own
 * fields.
 */
namespace keylokCSharpDemo
{
    internal class KLClientCodes
    {
        internal static ushort ValidateCode1 = 0x0000;
        internal static ushort ValidateCode2 = 0x0000;
        internal static ushort ValidateCode3 = 0x0000;
        internal static ushort ClientIDCode1 = 0x0000;
        internal static ushort ClientIDCode2 = 0x0000;
        internal static ushort ReadCode1 = 0x0000;
        internal static ushort ReadCode2 = 0x0000;
        internal static ushort ReadCode3 = 0x0000;
        internal static ushort WriteCode1 = 0x0000;
        internal static ushort WriteCode2 = 0x0000;
        internal static ushort WriteCode3 = 0x0000;
    }
}
