using System;
using System.Runtime.InteropServices;

namespace Renlenia.NamespaceExt.CopyHook
{
    /// <summary>
    /// The shell's copy hook (ICopyHookW): the shell asks before a folder is moved, copied, deleted
    /// or renamed; IDYES lets the operation go on, IDNO skips it, IDCANCEL stops it.
    /// </summary>
    [ComImport]
    [Guid("000214FC-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellExtension
    {
        [PreserveSig]
        uint CopyCallback(IntPtr parentWindow, FileOperation fileOperation, uint flags,
                          [MarshalAs(UnmanagedType.LPWStr), In] string source, uint sourceAttributes,
                          [MarshalAs(UnmanagedType.LPWStr), In] string destination, uint destinationAttributes);
    }
}
