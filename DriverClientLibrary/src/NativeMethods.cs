using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace DriverClientLibrary
{
    /// <summary>
    /// Filter manager user-mode library (fltlib) and kernel32 calls.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The fltlib calls return an HRESULT instead of setting the last error, so callers test
        /// for a negative result rather than reading Marshal.GetLastWin32Error.
        /// </summary>
        private const string FltLib = "fltlib.dll";

        [DllImport(FltLib, CharSet = CharSet.Unicode)]
        internal static extern int FilterLoad(string lpFilterName);

        [DllImport(FltLib, CharSet = CharSet.Unicode)]
        internal static extern int FilterUnload(string lpFilterName);

        [DllImport(FltLib, CharSet = CharSet.Unicode)]
        internal static extern int FilterConnectCommunicationPort(string lpPortName, uint dwOptions, IntPtr lpContext,
            uint dwSizeOfContext, IntPtr lpSecurityAttributes, out SafeFileHandle hPort);

        [DllImport(FltLib)]
        internal static extern int FilterSendMessage(SafeFileHandle hPort, IntPtr lpInBuffer, uint dwInBufferSize,
            IntPtr lpOutBuffer, uint dwOutBufferSize, out uint lpBytesReturned);

        [DllImport(FltLib)]
        internal static extern int FilterGetMessage(SafeFileHandle hPort, IntPtr lpMessageBuffer, uint dwMessageBufferSize,
            IntPtr lpOverlapped);

        [DllImport(FltLib)]
        internal static extern int FilterReplyMessage(SafeFileHandle hPort, IntPtr lpReplyBuffer, uint dwReplyBufferSize);

        /// <summary>
        /// Returns the number of characters stored, and zero on failure with the reason in the last
        /// error. ucchMax counts characters, not bytes.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);
    }
}
