/*
 * Declares managed bindings for Windows shell COM interfaces: IShellFolder for parsing,
 * enumerating and binding shell items, and IContextMenu with its two successors for building and
 * invoking context menus, plus the structures, CMF flags and HRESULT values they exchange. Methods
 * marked PreserveSig return the raw HRESULT for the caller to test, while the others make the
 * runtime throw on a failure code. COM interop builds each interface's vtable only from the
 * members declared on that interface, so the derived menu interfaces redeclare their base methods
 * with new, in native order, ahead of their own additions.
 */
using System;
using Renlenia.Common.Constants;
using SyvoNor.Utils;
using Pri.LongPath;
using System.Runtime.InteropServices;
using System.Text;

namespace Renlenia.Common.Helpers
{
  /// <summary>
  /// Image format tags numbered from zero in declaration order, starting with PNG.
  /// </summary>
  public enum EImageMagick
  {
    PNG = 0,
    JPEG,
    GIF,
    UNKOWN
  }

  /// <summary>
  /// The bits match the shell's SHCONTF values for EnumObjects and combine with |; Folders |
  /// NonFolders | IncludeHidden gives 0xE0, which lists every child, hidden ones included.
  /// </summary>
  [Flags]
  internal enum FolderEnumerationFlag
  {
    Folders = 0x20,
    NonFolders = 0x40,
    IncludeHidden = 0x80
  }

  /// <summary>
  /// Members must stay in this order because each one maps by position to a native vtable slot
  /// after the three IUnknown slots.
  /// </summary>
  [ComImport, Guid("000214E6-0000-0000-C000-000000000046"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IShellFolder
  {
    /// <summary>
    /// Every argument is a raw pointer, so the caller allocates and frees the display-name string
    /// and the output slots.
    /// </summary>
    [PreserveSig]
    Int32 ParseDisplayName(
      IntPtr hwnd,
      [In] IntPtr pbc,
      IntPtr pszDisplayName,
      [In] IntPtr pchEaten,
      IntPtr ppidl,
      [In] IntPtr
        pdwAttributes);

    [PreserveSig]
    Int32 EnumObjects(
      IntPtr hwnd,
      [In] FolderEnumerationFlag grfFlags,
      IntPtr ppenumIDList);

    /// <summary>
    /// ppv is marshalled as IShellFolder, so riid must be IShellFolder's IID.
    /// </summary>
    [PreserveSig]
    HResult BindToObject(
      [In] IntPtr pidl,
      IntPtr pbc,
      [In] ref Guid riid,
      [Out, MarshalAs(UnmanagedType.Interface)]
      out IShellFolder ppv);

    [PreserveSig]
    Int32 BindToStorage(
      IntPtr pidl,
      IntPtr pbc,
      [In] ref Guid riid,
      out IntPtr ppv);

    [PreserveSig]
    Int32 CompareIDs(
      [In]
      Int32 lParam,
      IntPtr pidl1,
      IntPtr pidl2);

    [PreserveSig]
    Int32 CreateViewObject(
      IntPtr hwndOwner,
      [In] ref Guid riid,
      out IntPtr ppv);

    /// <summary>
    /// On entry rgfInOut holds the attribute bits to query, and on return it holds the bits shared
    /// by all cidl items; the caller needs an unsafe context.
    /// </summary>
    [PreserveSig]
    unsafe Int32 GetAttributesOf(
      [In] UInt32 cidl,
      IntPtr apidl,
      Int32* rgfInOut);

    /// <summary>
    /// Without PreserveSig a failure HRESULT becomes an exception; SizeParamIndex = 1 sizes apidl
    /// from cidl, and LPStruct passes riid by pointer.
    /// </summary>
    void GetUIObjectOf(
      IntPtr hwndOwner,
      UInt32 cidl,
      [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
      IntPtr[] apidl,
      [MarshalAs(UnmanagedType.LPStruct)] Guid riid,
      UInt32 rgfReserved,
      out IntPtr ppv);

    [PreserveSig]
    Int32 GetDisplayNameOf(
      IntPtr pidl,
      Int32 uFlags,
      IntPtr pName);

    [PreserveSig]
    Int32 SetNameOf(
      IntPtr hwnd,
      IntPtr pidl,
      [In, MarshalAs(UnmanagedType.LPWStr)] string pszName,
      Int32 uFlags,
      IntPtr ppidlOut);
  }

  // Contains the input for IContextMenu.InvokeCommand.
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
  public struct CMINVOKECOMMANDINFO
  {
    /// <summary>
    /// Must be set to Marshal.SizeOf of this struct before the call, because the native side reads
    /// the layout that follows from it.
    /// </summary>
    public int cbSize;
    public int fMask;
    public IntPtr hwnd;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpVerb;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpParameters;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpDirectory;
    public int nShow;
    public int dwHotKey;
    public IntPtr hIcon;
  }

  // Contains the input for IContextMenu.InvokeCommand.
  [StructLayout(LayoutKind.Sequential)]
  public struct CMINVOKECOMMANDINFO_ByIndex
  {
    public int cbSize;
    public int fMask;
    public IntPtr hwnd;
    /// <summary>
    /// Holds the command offset from the idCmdFirst given to QueryContextMenu, in the slot where
    /// CMINVOKECOMMANDINFO keeps its lpVerb pointer.
    /// </summary>
    public int iVerb;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpParameters;
    [MarshalAs(UnmanagedType.LPStr)]
    public string lpDirectory;
    public int nShow;
    public int dwHotKey;
    public IntPtr hIcon;
  }

  [ComImport,
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   Guid("000214e4-0000-0000-c000-000000000046")]
  public interface IContextMenu
  {
    /// <summary>
    /// The code part of the returned HRESULT is the largest command offset used plus one, so items
    /// at offsets 0 to 4 return 5, which is not a named HResult value.
    /// </summary>
    [PreserveSig]
    HResult QueryContextMenu(
      IntPtr hMenu,
      UInt32 indexMenu,
      Int32 idCmdFirst,
      Int32 idCmdLast,
      CMF uFlags);

    void InvokeCommand(ref CMINVOKECOMMANDINFO pici);

    /// <summary>
    /// Writes the ANSI verb or help text for offset idcmd into commandstring, whose capacity cch
    /// must state.
    /// </summary>
    [PreserveSig]
    HResult GetCommandString(
      Int32 idcmd,
      UInt32 uflags,
      Int32 reserved,
      [MarshalAs(UnmanagedType.LPStr)]
      StringBuilder commandstring,
      Int32 cch);
  }

  [
    ComImport,
    Guid("000214f4-0000-0000-c000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
  ]
  public interface IContextMenu2 : IContextMenu
  {
    [PreserveSig]
    new HResult QueryContextMenu(
      IntPtr hMenu,
      UInt32 indexMenu,
      Int32 idCmdFirst,
      Int32 idCmdLast,
      CMF uFlags);

    // IContextMenu2 has a minor change, need CMINVOKECOMMANDINFO_ByIndex instead of CMINVOKECOMMANDINFO
    new void InvokeCommand(ref CMINVOKECOMMANDINFO_ByIndex pici);

    [PreserveSig]
    new HResult GetCommandString(
      Int32 idcmd,
      UInt32 uflags,
      Int32 reserved,
      [MarshalAs(UnmanagedType.LPStr)] StringBuilder commandstring,
      Int32 cch);

    // IContextMenu2 has a new method
    [PreserveSig]
    HResult HandleMenuMsg(
      Int32 uMsg,
      IntPtr wParam,
      IntPtr lParam);
  }

  [
    ComImport,
    Guid("bcfce0a0-ec17-11d0-8d10-00a0c90f2719"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
  ]
  public interface IContextMenu3 : IContextMenu2
  {
    [PreserveSig]
    new HResult QueryContextMenu(
      IntPtr hMenu,
      UInt32 indexMenu,
      Int32 idCmdFirst,
      Int32 idCmdLast,
      CMF uFlags);

    /// <summary>
    /// Here InvokeCommand takes the verb-string struct and returns the HRESULT instead of throwing.
    /// </summary>
    [PreserveSig]
    new HResult InvokeCommand(
      ref CMINVOKECOMMANDINFO pici);

    [PreserveSig]
    new HResult GetCommandString(
      Int32 idcmd,
      UInt32 uflags,
      Int32 reserved,
      [MarshalAs(UnmanagedType.LPStr)] StringBuilder commandstring,
      Int32 cch);

    [PreserveSig]
    new HResult HandleMenuMsg(
      Int32 uMsg,
      IntPtr wParam,
      IntPtr lParam);

    // IContextMenu3 has a new method
    [PreserveSig]
    HResult HandleMenuMsg2(
      Int32 uMsg,
      IntPtr wParam,
      IntPtr lParam,
      out IntPtr plResult);
  }

  /// <summary>
  /// Flags for QueryContextMenu's uFlags that combine with |; for example EXPLORE | CANRENAME is
  /// 0x14, and RESERVED masks the top 16 bits.
  /// </summary>
  [Flags]
  public enum CMF : uint
  {
    NORMAL = 0x00000000,
    DEFAULTONLY = 0x00000001,
    VERBSONLY = 0x00000002,
    EXPLORE = 0x00000004,
    NOVERBS = 0x00000008,
    CANRENAME = 0x00000010,
    NODEFAULT = 0x00000020,
    INCLUDESTATIC = 0x00000040,
    EXTENDEDVERBS = 0x00000100,
    RESERVED = 0xffff0000
  }

  /// <summary>
  /// The 0x8007 codes wrap a Win32 error in the low word: Canceled's 0x4C7 is 1223, the raw
  /// Win32ErrorCanceled. Ok and False both mean success, and negative values mean failure.
  /// </summary>
  public enum HResult
  {
    Ok = 0x0000,
    False = 0x0001,
    InvalidArguments = unchecked((int) 0x80070057),
    OutOfMemory = unchecked((int) 0x8007000E),
    NoInterface = unchecked((int) 0x80004002),
    Fail = unchecked((int) 0x80004005),
    ElementNotFound = unchecked((int) 0x80070490),
    TypeElementNotFound = unchecked((int) 0x8002802B),
    NoObject = unchecked((int) 0x800401E5),
    Win32ErrorCanceled = 1223,
    Canceled = unchecked((int) 0x800704C7),
    ResourceInUse = unchecked((int) 0x800700AA),
    AccessDenied = unchecked((int) 0x80030005)
  }
}
