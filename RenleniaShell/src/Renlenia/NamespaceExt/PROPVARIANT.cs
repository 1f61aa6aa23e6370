using System;
using System.Runtime.InteropServices;

namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// The native PROPVARIANT that IPropertyStore passes: the variant type, three reserved words,
    /// then the value, whose widest members are a pointer or a pair of 32-bit words.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROPVARIANT
    {
        public ushort vt;
        public ushort wReserved1;
        public ushort wReserved2;
        public ushort wReserved3;
        public IntPtr p;
        public int p2;
    }
}
