/*
 * Mirrors the Win32 SECURITY_ATTRIBUTES struct in sequential layout; callers set nLength to
 * Marshal.SizeOf of this struct before passing it.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// 命名管道的安全属性
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SECURITY_ATTRIBUTES
    {
        public int nLength;             // DWORD
        public IntPtr lpSecurityDescriptor; // LPVOID
        public bool bInheritHandle;     // BOOL
    }
}
