/*
 * Gathers the Windows interop layer used by the rest of the program. It holds constants for
 * messages, flags, HRESULTs and COM interface IDs, and P/Invoke declarations into user32,
 * kernel32, shell32, ole32, oleaut32, advapi32, shlwapi and comctl32. It also has small managed
 * helpers built on those imports. The static constructor runs before any member is used and picks
 * the ANSI or Unicode context-menu string flags from the system character size. Version and
 * process checks call GetVersionEx, shell32's DllGetVersion or GetModuleFileName; all but the two
 * GetVersionEx checks cache their answer in static int fields that start at -1. The remaining
 * helpers pack and unpack 16-bit words, write little-endian integers, copy strings into
 * caller-owned unmanaged buffers with truncation and a terminator, and wrap SHGetFileInfo for type
 * names and system image list indexes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;
using Microsoft.Win32;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
  // references:
  //   http://www.autohotkey.com/docs/DllList.htm
  //   http://www.developer.com/net/net/article.php/10930_1502561_2

	internal partial class Win32 {
    // bool type
    internal const int TRUE   = 1;
    /// <summary>
    /// The imports here that return a Win32 BOOL, such as IsChild and IsMenu, are declared with int
    /// results. Any nonzero result means true, so testing against FALSE is more reliable than
    /// comparing with TRUE.
    /// </summary>
    internal const int FALSE  = 0;				

		/// <summary>
		/// Used only by GetShell32Version, which logs a warning with any exception from the shell32
		/// version query and then falls back to 0.
		/// </summary>
		static readonly ILog Log = LogManager.GetLogger(typeof(Win32));

    // special value used in memory allocations
    internal static IntPtr NULL = new IntPtr(0);

    // HRESULT definitions
    internal const int S_OK                 = 0;
    /// <summary>
    /// S_FALSE is a success code, so SUCCEEDED accepts it just like S_OK; callers that need to tell
    /// the two apart must compare against the exact values.
    /// </summary>
    internal const int S_FALSE              = 1;
    /// <summary>
    /// Each unchecked cast reinterprets a 32-bit failure code with its top bit set as a negative
    /// int. SUCCEEDED (hr &gt;= 0) then treats it as a failure.
    /// </summary>
    internal static int E_FAIL = unchecked((int)0x80004005);
    internal static int E_PENDING = unchecked((int)0x8000000A);
    internal static int E_NOTIMPL= unchecked((int)0x80004001);
    internal static int E_NOINTERFACE = unchecked((int)0x80004002);
    internal static int E_ABORT= unchecked((int)0x80004004);
    internal static int E_POINTER = unchecked((int)0x80004003);
    internal static int DV_E_FORMATETC = unchecked((int)0x80040064);

    // menu item info
    internal const int MIIM_STATE      = 0x00000001;
    /// <summary>
    /// MIIM_ values are bits of MENUITEMINFO.fMask and name the fields that InsertMenuItem,
    /// SetMenuItemInfo or GetMenuItemInfo should read or fill; combine them with bitwise OR.
    /// </summary>
    internal const int MIIM_ID         = 0x00000002;
    internal const int MIIM_SUBMENU    = 0x00000004;
    internal const int MIIM_CHECKMARKS = 0x00000008;
    internal const int MIIM_TYPE       = 0x00000010;
    internal const int MIIM_DATA       = 0x00000020;
    internal const int MIIM_STRING     = 0x00000040;
    internal const int MIIM_BITMAP     = 0x00000080;
    internal const int MIIM_FTYPE      = 0x00000100;
    /// <summary>
    /// MIM_STYLE and MNS_CHECKORBMP belong to MENUINFO and are used with GetMenuInfo/SetMenuInfo.
    /// MIM_STYLE shares its value with MIIM_TYPE, but the two sit in different structures.
    /// </summary>
    internal const int MIM_STYLE       = 0x00000010;
    internal const int MNS_CHECKORBMP  = 0x04000000;

    internal const int MFT_MENUBARBREAK = 0x00000020;
    internal const int MFT_MENUBREAK    = 0x00000040;
    internal const int MFT_OWNERDRAW    = 0x00000100;
    internal const int MFT_RADIOCHECK   = 0x00000200;
    internal const int MFT_SEPARATOR    = 0x00000800;
    /// <summary>
    /// MFT_STRING is zero, so it cannot be tested with a mask: a string item is simply one with
    /// none of the other type bits set.
    /// </summary>
    internal const int MFT_STRING       = 0x00000000;

    internal const int MFS_CHECKED      = 0x00000008;
    internal const int MFS_DEFAULT      = 0x00001000;
    internal const int MFS_DISABLED     = 0x00000003;
    internal const int MFS_HILITE       = 0x00000080;

    /// <summary>
    /// Index into a dialog window's extra bytes for the value its dialog procedure returns, written
    /// through SetWindowLong.
    /// </summary>
    internal const int DWL_MSGRESULT    = 0;
    internal const int WM_NOTIFY        = 0x004E;
    internal const int WM_DRAWITEM      = 0x002B;
    internal const int WM_MEASUREITEM   = 0x002C;
    /// <summary>
    /// Base for application and control-defined messages; the TB_ and EM_ message numbers below are
    /// written as offsets from this value.
    /// </summary>
    internal const int WM_USER          = 0x0400;
    internal const int WM_INITMENUPOPUP = 0x0117;
    internal const int WM_MENUSELECT    = 0x011F;

    internal const int FILE_ATTRIBUTE_NORMAL = 0x00000080;

    // file descriptor flags
    internal const int FD_ATTRIBUTES  = 0x00000004;
    /// <summary>
    /// FD_ bits go into a FILEDESCRIPTOR's flags to say which of its fields are valid or which UI
    /// to show; combine with OR.
    /// </summary>
    internal const int FD_FILESIZE    = 0x00000040;
    internal const int FD_PROGRESSUI  = 0x00004000;
    internal const int FD_CREATETIME  = 0x00000008;
    internal const int FD_ACCESSTIME  = 0x00000010;
    internal const int FD_WRITESTIME  = 0x00000020;
    internal const int FD_LINKUI      = 0x00008000;

    internal const int DVASPECT_CONTENT = 1;
    /// <summary>
    /// TYMED values are single bits, so a FORMATETC can accept several storage media at once, e.g.
    /// TYMED_HGLOBAL | TYMED_ISTREAM = 5.
    /// </summary>
    internal const int TYMED_HGLOBAL    = 1;
    internal const int TYMED_ISTREAM    = 4;
    internal const int TYMED_ISTORAGE   = 8;

    /// <summary>
    /// Moveable GlobalAlloc memory is returned as a handle, not a pointer. It must be locked with
    /// GlobalLock to get an address and unlocked with GlobalUnlock afterwards.
    /// </summary>
    internal const int GMEM_MOVEABLE    = 0x0002;
    internal const int GMEM_ZEROINIT    = 0x0040;

    /// <summary>
    /// Index for GetWindowLongInt/SetWindowLong. The WS_ style bits are uint because WS_POPUP uses
    /// the top bit, which does not fit a positive int.
    /// </summary>
    internal const int GWL_STYLE        = -16;
    internal const uint WS_POPUP        = 0x80000000;
    internal const uint WS_CHILD        = 0x40000000;

    // hooks
    internal const int WH_CALLWNDPROC    = 4;
    /// <summary>
    /// WH_ ids are passed as idHook to SetWindowsHookEx; the WM_LBUTTON values below are the
    /// messages a mouse hook sees.
    /// </summary>
    internal const int WH_CALLWNDPROCRET = 12;
    internal const int WH_MOUSE          = 7;
    internal const int WM_LBUTTONUP      = 0x0202;
    internal const int WM_LBUTTONDOWN    = 0x0201;

    // win32 IIDs
		internal static readonly Guid CLSID_QueryAssociations = new Guid("a07034fd-6caa-4954-ac3f-97a27216f98a");
    internal static readonly Guid IID_IExtractImage  = new Guid("BB2E617C-0920-11d1-9A0B-00C04FC2D6C1"); // {BB2E617C-0920-11d1-9A0B-00C04FC2D6C1}
    internal static readonly Guid IID_IExtractImage2 = new Guid("953BB1EE-93B4-11d1-98A3-00C04FB687DA"); // {953BB1EE-93B4-11d1-98A3-00C04FB687DA}
    internal static readonly Guid IID_IDataObject   = new Guid("0000010e-0000-0000-C000-000000000046"); // {0000010e-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IDropTarget   = new Guid("00000122-0000-0000-C000-000000000046"); // {00000122-0000-0000-C000-000000000046}
    /// <summary>
    /// Unlike most GUIDs here, this field is not readonly. It can therefore be passed by ref to
    /// imports that take ref Guid, which C# forbids for a readonly field outside the static
    /// constructor.
    /// </summary>
    internal static Guid IID_IFolderView       = new Guid("cde725b0-ccc9-4519-917e-325d72fab4ce"); // {cde725b0-ccc9-4519-917e-325d72fab4ce}
    internal static readonly Guid EP_Ribbon         = new Guid("D27524A8-C9F2-4834-A106-DF8889FD4F37"); // {D27524A8-C9F2-4834-A106-DF8889FD4F37}

		/// <summary>
		/// All three caches start at -1, meaning not yet computed. After the first read, osVersion
		/// holds the packed shell32 version, and the two flags hold 1 for true or 0 for false.
		/// </summary>
		internal static int  osVersion = -1;
    internal static int isExactlyXP = -1;
    internal static int isCurrentProcessExplorerEXE = -1;

    internal static readonly Guid IID_IDropSource   = new Guid("00000121-0000-0000-C000-000000000046"); // {00000121-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IExtractIconA = new Guid("000214eb-0000-0000-c000-000000000046"); // {000214eb-0000-0000-c000-000000000046}
    internal static readonly Guid IID_IExtractIconW = new Guid("000214FA-0000-0000-C000-000000000046"); // {000214fa-0000-0000-C000-000000000046}
    /// <summary>
    /// Not readonly, for the same by-ref reason as IID_IFolderView.
    /// </summary>
    internal static Guid IID_IContextMenu      = new Guid("000214E4-0000-0000-C000-000000000046"); // {000214e4-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IRemoteComputer = new Guid("000214FE-0000-0000-C000-000000000046"); // {000214fe-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IShellFolder  = new Guid("000214E6-0000-0000-C000-000000000046"); // {000214e6-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IShellFolder2 = new Guid("93F2F68C-1D1B-11d3-A30E-00C04F79ABD1"); // {93F2F68C-1D1B-11d3-A30E-00C04F79ABD1}
    internal static readonly Guid IID_IShellView    = new Guid("000214E3-0000-0000-C000-000000000046"); // {000214e3-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IQueryInfo    = new Guid("00021500-0000-0000-C000-000000000046"); // {00021500-0000-0000-C000-000000000046}
    internal static readonly Guid IID_IShellIconOverlay = new Guid("7d688a70-c613-11d0-999b-00c04fd655e1"); // {7d688a70-c613-11d0-999b-00c04fd655e1}
    internal static readonly Guid IID_IQueryAssociations = new Guid("c46ca590-3c3f-11d2-bee6-0000f805ca57"); // {c46ca590-3c3f-11d2-bee6-0000f805ca57}
    internal static readonly Guid IID_IPersistFolder3 = new Guid("CEF04FDF-FE72-11d2-87A5-00C04F6837CF"); // {CEF04FDF-FE72-11d2-87A5-00C04F6837CF}
    internal static readonly Guid IID_ICategoryProvider = new Guid("9af64809-5864-4c26-a720-c1f78c086ee3"); // {9af64809-5864-4c26-a720-c1f78c086ee3}
    internal static readonly Guid IID_ICategorizer = new Guid("a3b14589-9174-49a8-89a3-06a1ae2b9ba7"); // {a3b14589-9174-49a8-89a3-06a1ae2b9ba7}
    internal static readonly Guid PSGUID_WEBVIEW    = new Guid("f2275480-f782-4291-bd94-f13693513aec"); // The property key component for web view properties.
    internal static readonly Guid IID_IShellBrowser = new Guid("000214E2-0000-0000-C000-000000000046"); //  IShellBrowser = new Guid("{000214E2-0000-0000-C000-000000000046}");
		internal static readonly Guid IID_ITransferDestination = new Guid("48addd32-3ca5-4124-abe3-b5a72531b207"); // {48addd32-3ca5-4124-abe3-b5a72531b207}
		internal static readonly Guid IID_IAsyncOperation = new Guid("3D8B0590-F691-11d2-8EA9-006097DF5BD4"); // {3D8B0590-F691-11d2-8EA9-006097DF5BD4}
    internal static readonly Guid FMTID_PropList = new Guid("C9944A21-A406-48FE-8225-AEC7E24C211B"); // {C9944A21-A406-48FE-8225-AEC7E24C211B}
    internal static readonly Guid IID_IExplorerCommandProvider = new Guid("64961751-0835-43c0-8ffe-d57686530e64");
    internal static readonly Guid CLSID_RecycleBin = new Guid("645FF040-5081-101B-9F08-00AA002F954E");
    internal static readonly Guid FMTD_UNKNOWN = new Guid("9E5E05AC-1936-4A75-94F7-4704B8B01923");

    // property store interface IIDs
    internal static readonly Guid IID_IPropertyStore = new Guid("886d8eeb-8cf2-4446-8d02-cdba1dbdcf99");
    internal static readonly Guid IID_IPropertyStoreCache = new Guid("3017056d-9a91-4e90-937d-746c72abbf4f");
    internal static readonly Guid IID_IPropertyStoreFactory = new Guid("bc110b6d-57e8-4148-a9c6-91015ab2f3a5");

    // system imagelist
    internal const int MAX_PATH	    = 260;
    internal const int PID_DISPLAY_PROPERTIES = 0;
    internal const int PID_PropList_TileInfo = 3;
    internal const int PID_PropList_PreviewDetails = 8;
    internal const int PID_PropList_ContentViewModeForBrowse = 13;

    internal const int SHGFI_TYPENAME        = 0x000000400;
    internal const int SHGFI_SHELLICONSIZE   = 0x000000004;
    internal const int SHGFI_SYSICONINDEX    = 0x000004000;
    internal const int SHGFI_OPENICON        = 0x000000002;
    /// <summary>
    /// SHGFI_LARGEICON is zero, so a large icon is the default whenever SHGFI_SMALLICON is not set.
    /// </summary>
    internal const int SHGFI_LARGEICON       = 0x000000000;
    internal const int SHGFI_SMALLICON       = 0x000000001;
    internal const int SHGFI_USEFILEATTRIBUTES  = 0x00000010;
    internal const int SHGFI_ATTRIBUTES      = 0x0000000800;
    internal const int SHGFI_PIDL            = 0x000000008;

    /// <summary>
    /// GIL_FORSHELL, GIL_OPENICON and GIL_ASYNC are input flags to IExtractIcon::GetIconLocation.
    /// </summary>
    internal const int   GIL_FORSHELL         = 2;
    internal const int   GIL_OPENICON         = 1;
    internal const int GIL_ASYNC = 0x20;

    /// <summary>
    /// These are output flags returned from GetIconLocation. They are a separate set from the input
    /// flags above, which is why GIL_SIMULATEDOC shares its value with GIL_OPENICON.
    /// </summary>
    internal const int   GIL_SIMULATEDOC      = 0x0001;
    internal const int   GIL_PERINSTANCE      = 0x0002;
    internal const int   GIL_PERCLASS         = 0x0004;
    internal const int GIL_NOTFILENAME = 0x8;
    internal const int GIL_DONTCACHE = 0x10;

    internal const int   FCT_MERGE            = 0x00000001;
    internal const int   FCT_ADDTOEND         = 0x00000004;

    internal const int   TBIF_IMAGE           = 0x00000001;
    internal const int	TBIF_APPEND		      	= 0x0;
    internal const int	TBIF_PREPEND		      = 0x1;
    internal const int	TBIF_REPLACE	      	= 0x2;
    /// <summary>
    /// Special image index telling a toolbar button to show no image.
    /// </summary>
    internal const int I_IMAGENONE = -2;
    internal const int   TBSTATE_ENABLED      = 0x04;
    internal const int   TBSTATE_CHECKED      = 0x01;

    internal const int   TBSTYLE_BUTTON       = 0x00;
    internal const int   BTNS_SHOWTEXT        = 0x40;
    internal const int   TBSTYLE_AUTOSIZE     = 0x10;
    internal const int   TBSTYLE_DROPDOWN     = 0x8;
    internal const int   TBSTYLE_SEP          = 0x01;
    internal const int   TBSTYLE_CHECK        = 0x02;
    internal const int   BTNS_WHOLEDROPDOWN   = 0x0080;

    internal const int   TB_HITTEST           = 0x0445;
    internal const int   TB_HIDEBUTTON        = 0x0404;
    /// <summary>
    /// Toolbar messages are WM_USER offsets, e.g. TB_GETITEMRECT = 0x400 + 29 = 0x41D and
    /// TB_COMMANDTOINDEX = 0x400 + 25 = 0x419.
    /// </summary>
    internal const int TB_GETITEMRECT = (0x400 + 29);
    internal const int TB_GETBUTTON = (0x0417);
    internal const int	TB_ISBUTTONCHECKED		= (0x0400 + 10);
    internal const int	TB_BUTTONCOUNT			= (0x0400 + 24);
    internal const int	TB_SETBUTTONINFOA		= (0x0400+66);
    internal const int	TB_SETBUTTONINFOW		= (0x0400+64);
    internal const int	TB_CHANGEBITMAP		  = (0x0400 + 43);
    internal const int	TB_COMMANDTOINDEX		= (0x0400+25);
    internal const int	TB_GETBUTTONINFOA		= (0x0400 + 65);
    /// <summary>
    /// Declared as an unchecked static int because the flag uses the top bit. OR it into a
    /// TBBUTTONINFO mask so that the message's button argument is read as an index rather than a
    /// command id.
    /// </summary>
    static internal int TBIF_BYINDEX = unchecked((int)0x80000000);

    internal const int	TB_CHECKBUTTON				= (0x0400 + 2);
    internal const int	TB_ENABLEBUTTON				= (0x0400 + 1);
    internal const int	TB_SETCMDID						= (0x0400 + 42);
    internal const int	TB_AUTOSIZE						= (0x0400 + 33);
    internal const int	TBIF_STATE						= 0x4;
    internal const int	TBIF_COMMAND					= 0x20;
    internal const int	FCW_TOOLBAR					  = 0x2;
 
    internal const int STD_COPY = 1;
    internal const int DFM_CMD_CUT = -2;

    internal const int SFVM_SETCLIPBOARD = 0x10;
    internal const int SFVM_GETSELECTEDOBJECTS = 9;
    internal const int SFVM_GETSELECTEDCOUNT = 20;
    internal const int SFVM_UPDATEOBJECT = 7;

    /// <summary>
    /// Passed as the instance handle with TB_ADDBITMAP to pick the common controls' built-in
    /// bitmaps, chosen by the IDB_ ids below. STD_COPY is an image index within
    /// IDB_STD_SMALL_COLOR.
    /// </summary>
    internal static IntPtr HINST_COMMCTRL    = new IntPtr(-1);

    /// <summary>
    /// Written in decimal: 1043 = 0x400 + 19, 1042 = 0x400 + 18 and 1041 = 0x400 + 17, i.e. more
    /// WM_USER-based toolbar messages.
    /// </summary>
    internal const int TB_ADDBITMAP = 1043;
    internal const int TB_GETSTATE = 1042;
    internal const int TB_SETSTATE = 1041; 

    internal const int IDB_STD_SMALL_COLOR   = 0;
    internal const int IDB_VIEW_SMALL_COLOR  = 4;
    internal const int IDB_HIST_SMALL_COLOR  = 8;

    internal const int IEIFLAG_CACHE = 0x2;
    internal const int IEIFLAG_ASYNC = 0x1;

    /// <summary>
    /// MF_BYCOMMAND, MF_STRING and MF_ENABLED are all zero and so are the defaults. MF_BYPOSITION
    /// switches item addressing from command ids to zero-based positions.
    /// </summary>
    internal const int MF_POPUP = 0x10;
    internal const int MF_BYPOSITION = 0x400;
    internal const int MF_BYCOMMAND = 0;
    internal const int MF_STRING = 0;
    internal const int MF_ENABLED = 0;

    internal const int SVSI_SELECT = 1;
    internal const int SVSI_DESELECT = 0;
    internal const int SVSI_EDIT = 3;

    internal const int SVUIA_DEACTIVATE = 0;

    /// <summary>
    /// Command ids from 0 to 0x7FFF are the range given to the view for its menu items.
    /// </summary>
    internal const int FCIDM_SHVIEWFIRST      = 0x0000;
    internal const int FCIDM_SHVIEWLAST       = 0x7FFF;
    internal const int WM_COMMAND             = 0x0111;
    internal const int WM_KEYDOWN             = 0x0100;
    internal const int WM_KEYUP             = 0x0101;
    internal const int WM_CHAR             = 0x0102;
    internal const int WM_DESTROY             = 0x0002;
    internal const int WM_NCDESTROY             = 0x0082;
    internal const int WM_CLOSE             = 0x0010;
    internal const int VK_ESCAPE              = 0x1B;
    /// <summary>
    /// BN_CLICKED is the notification code a WM_COMMAND carries in the high word of wParam; read it
    /// with HIWORD and the control id with LOWORD.
    /// </summary>
    internal const int BN_CLICKED             = 0;
    internal const int IDCANCEL               = 0x2;
    internal const int WM_CREATE             = 0x0001;

    /// <summary>
    /// uint so that it can be ORed into the grfMode argument of StgCreateDocfileOnILockBytes,
    /// together with the STGM_ sharing and access values below.
    /// </summary>
    internal const uint STGM_CREATE              = 0x00001000;


    /// <summary>
    /// 0x400 + 94 = 0x45E. It is sent through the SendMessage overload that takes a ref GETTEXTEX
    /// as wParam.
    /// </summary>
    internal const int EM_GETTEXTEX= 0x400+94;
    internal const int NOERROR = 0;
    /// <summary>
    /// CP_ACP selects the system ANSI code page in MultiByteToWideChar and WideCharToMultiByte.
    /// </summary>
    internal const int CP_ACP = 0;
    internal const int MB_PRECOMPOSED = 1;

    internal const int CBS_DROPDOWN = 0x2;


    ////////////////////////////////////////
    //// General constants for copies
    internal const Int32  IMAGE_BITMAP =  0;
    /// <summary>
    /// IMAGE_ICON is the type CopyIcon passes to CopyImage. The LR_ flags are LoadImage/CopyImage
    /// options: LR_LOADFROMFILE makes the name a file path rather than a resource name.
    /// </summary>
    internal const Int32  IMAGE_ICON =    1;
    internal const Int32  IMAGE_CURSOR =  2;
    internal const Int32  LR_LOADFROMFILE =  0x00000010;
    internal const Int32  LR_CREATEDIBSECTION =  0x00002000;

    ////////////////////////////////////////
    //// for STGM type
    // Exclusive access to storage
    internal const int STGM_SHARE_EXCLUSIVE = 0x00000010;
    // Read-write access to the object.
    internal const int STGM_READWRITE       = 0x00000002;

    internal const int STGC_DEFAULT =   0;

    /// <summary>
    /// The unchecked Int32 makes this value negative. IntPtr then sign-extends it on 64-bit
    /// processes, which gives the pointer-sized form Windows uses for this predefined key.
    /// </summary>
    internal static IntPtr HKEY_CLASSES_ROOT      = new IntPtr(unchecked((Int32)0x80000000));
    /// <summary>
    /// RegEnumKeyEx returns this once the index passes the last subkey, which ends an enumeration
    /// loop; ERROR_SUCCESS means a name was returned.
    /// </summary>
    internal const int ERROR_NO_MORE_ITEMS = 259;
    internal const int ERROR_SUCCESS        =   0;
    /// <summary>
    /// KEY_READ equals STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY
    /// = 0x20000 | 0x1 | 0x8 | 0x10 = 0x20019. SYNCHRONIZE is not part of it.
    /// </summary>
    internal const int KEY_READ             =   0x20019;
    internal const int STANDARD_RIGHTS_READ  =  0x00020000;
    internal const int KEY_QUERY_VALUE      =   0x00000001;
    internal const int KEY_ENUMERATE_SUB_KEYS=  0x00000008;
    internal const int KEY_NOTIFY            =  0x00000010;
    internal const int SYNCHRONIZE           =  0x00100000;
    /// <summary>
    /// OR this into samDesired for RegOpenKeyEx to open the 32-bit registry view from a 64-bit
    /// process.
    /// </summary>
    internal const int KEY_WOW64_32KEY =        0x0200;

    internal const int REG_SZ = 1;
    internal const string MS_DEF_PROV = "Microsoft Base Cryptographic Provider v1.0";
    internal const int SEVERITY_SUCCESS = (0);
    internal const int PROV_RSA_FULL = 1;
    internal const uint CRYPT_DELETEKEYSET = (0x00000010);
    internal const uint CRYPT_NEWKEYSET = (0x00000008);
    /// <summary>
    /// The CRYPT_ flags are uint because CRYPT_VERIFYCONTEXT sets the top bit. It is passed as
    /// dwFlags to CryptAcquireContext.
    /// </summary>
    internal const uint CRYPT_VERIFYCONTEXT = (0xF0000000);
    internal const int ALG_CLASS_HASH = (4 << 13);
    internal const int ALG_TYPE_ANY = (0);
    internal const int ALG_SID_MD5 = 3;
    /// <summary>
    /// Built from its parts: (4 &lt;&lt; 13) | 0 | 3 = 0x8000 | 3 = 0x8003. It is the Algid passed
    /// to CryptCreateHash.
    /// </summary>
    internal const int CALG_MD5                  = (ALG_CLASS_HASH | ALG_TYPE_ANY | ALG_SID_MD5);

    /// <summary>
    /// COM VARIANT_BOOL true is -1 (all bits set), not 1, so a VARIANT_BOOL must be compared with
    /// these values rather than with TRUE.
    /// </summary>
    internal const short VARIANT_TRUE = -1;
    internal const short VARIANT_FALSE = 0;

    internal const int CMF_EXPLORE         = 0x00000004;
    internal const int CMF_EXTENDEDVERBS   = 0x00000100;
    internal const int CMF_CANRENAME       = 0x00000010;
    internal const int CMF_DEFAULTONLY = 0x1;
    internal const int TPM_LEFTALIGN = 0x0;
    internal const int TPM_RETURNCMD = 0x100;
    internal const int TPM_RIGHTBUTTON = 0x2;
    internal const int  GCS_VERBA           =   0x00000000;
    internal const int  GCS_VERBW           =   0x00000004;
    /// <summary>
    /// Not const: the static constructor sets GCS_VERB and GCS_HELPTEXT to the A or W flag to match
    /// the character size used by CharSet.Auto imports.
    /// </summary>
    internal static int GCS_VERB;
    internal const int  GCS_HELPTEXTA       =   0x00000001;
    internal const int  GCS_HELPTEXTW       =   0x00000005;
    internal static int GCS_HELPTEXT;

    
    internal const int SW_SHOWNORMAL = 1;

    /// <summary>
    /// Flag for GetMenuDefaultItem, letting it return a default item even when that item is
    /// disabled.
    /// </summary>
    internal const int GMDI_USEDISABLED      =  0x0001;
    internal const int MF_SEPARATOR = 0x00000800;

    internal const int PSH_PROPTITLE        =     0x00000001;
    internal const int PSH_USEHICON         =     0x00000002;
    internal const int PSH_MODELESS         =     0x00000400;
    /// <summary>
    /// LOCALE_USER_DEFAULT is a valid lcid for VarCmp.
    /// </summary>
    internal const int LOCALE_USER_DEFAULT = 0x0400;

    #region Win32 functions

    //***************************************************************************
    //
    // Purpose:
    //    byte swap a int. Need to do to get correct icon resource id for
    //    IExtractIcon::GetIconLocation
    //
    // Inputs:
    //    value - 32-bit int to byte swap
    // Outputs:
    //    return - value in NBO order
    //***************************************************************************
    internal static int HostToNBO(int value)
    {
      int b0 = (int) (value & (int) 0xff);
      int b1 = (int) ((value >> 8) & (int) 0xff);
      int b2 = (int) ((value >> 16) & (int) 0xff);
      // The mask after >> 24 drops the sign bits an arithmetic shift brings in for negative input,
      // e.g. 0x80000000 gives b3 = 0x80, not -128.
      int b3 = (int) ((value >> 24) & (int) 0xff);

      // Each byte moves to the mirrored position: 0x12345678 gives b0 = 0x78, b1 = 0x56, b2 =
      // 0x34, b3 = 0x12, and the result is 0x78563412.
      return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
    }

    [DllImport("user32.dll")]
    internal static extern IntPtr GetFocus();

    [DllImport("user32.dll")]
    internal static extern int IsChild(IntPtr hWndParent, IntPtr hWnd); 

    [DllImport("user32.dll")]
    internal static extern int GetClientRect(IntPtr hWnd, ref RECT lpRect);

    [DllImport("user32.dll")]
    internal static extern int ScreenToClient(IntPtr hWnd, ref POINTL lpPoint);

    /// <summary>
    /// With CharSet.Auto, sizeBuff is counted in characters. The buffer must therefore hold
    /// sizeBuff * Marshal.SystemDefaultCharSize bytes, which is how IsCurrentProcessExplorerEXE
    /// allocates it.
    /// </summary>
    [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
    internal static extern uint GetModuleFileName(IntPtr hModule, 
      IntPtr buffer, int sizeBuff);

    /// <summary>
    /// Binds to shell32's exported DllGetVersion under a distinct managed name. The caller must set
    /// dvi.cbSize before the call, as GetShell32Version does.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint="DllGetVersion", SetLastError=true, CharSet=CharSet.Auto)]
    internal static extern int DllGetVersion_Shell32(ref DLLVERSIONINFO dvi);

    /// <summary>
    /// On success, ppidl receives an item ID list allocated by the shell; the caller frees it with
    /// the shell allocator from SHGetMalloc.
    /// </summary>
    [DllImport("shell32.dll", ExactSpelling=true)]
    internal static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, ref IntPtr ppidl);


    /// <summary>
    /// Frees whatever the STGMEDIUM holds according to its tymed, or hands it to pUnkForRelease;
    /// the medium must not be used afterwards.
    /// </summary>
    [DllImport("ole32.dll")]
    internal static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);

		/// <summary>
		/// On success, data receives an IDataObject pointer holding a reference the caller must
		/// release.
		/// </summary>
		[DllImport("ole32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
		internal static extern int OleGetClipboard(ref IntPtr data);

    [DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)]
    internal static extern int GetWindowsDirectory(StringBuilder sb, int length);

    /// <summary>
    /// The caller must set dwOSVersionInfoSize before the call; IsVistaOrHigher and IsWin7OrHigher
    /// both do this.
    /// </summary>
    [DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern bool GetVersionEx(ref OSVERSIONINFO lpVersionInfo);

    [DllImport("user32.dll")]
    internal static extern IntPtr CopyImage(IntPtr handle, Int32 uType, Int32 cxDesired, Int32 cyDesired, Int32 uFlags);

		[DllImport("user32.dll")]
		internal static extern IntPtr CreateMenu();

    /// <summary>
    /// The callback is invoked only during this call, once per child window, until it returns zero.
    /// </summary>
    [DllImport("user32.dll")]
    internal static extern int EnumChildWindows(IntPtr hWndParent, EnumChildWindowProc lpEnumFunc, IntPtr lParam);

    [DllImport("user32.dll", CharSet=CharSet.Auto)]
    internal static extern int GetClassName(IntPtr hWnd, IntPtr lpClassName, Int32 nMaxCount);

		[DllImport("user32.dll")]
    internal static extern int IsMenu(IntPtr hMenu);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hwnd);

		[DllImport("user32.dll")]
    internal static extern unsafe int GetCursorPos(POINTL *pt);

		[DllImport("user32.dll")]
    internal static extern IntPtr WindowFromPoint(POINTL pt);

		/// <summary>
		/// Pointer form of ScreenToClient for unsafe callers; it converts the same way as the ref
		/// POINTL overload above.
		/// </summary>
		[DllImport("user32.dll")]
    internal static extern unsafe int ScreenToClient(IntPtr hWnd, POINTL *pt);

		[DllImport("user32.dll")]
    internal static extern unsafe int ClientToScreen(IntPtr hWnd, POINTL *pt);


    [DllImport("shell32.dll", SetLastError=true)]
		internal static extern Int32 ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int GetMenuItemCount(IntPtr hMenu);

    /// <summary>
    /// MENUINFO's size field and mask must be set before GetMenuInfo or SetMenuInfo reads the
    /// structure.
    /// </summary>
    [DllImport("User32")]
    internal static extern int GetMenuInfo(IntPtr hmenu, ref MENUINFO lpcmi);
    [DllImport("User32")]
    internal static extern int SetMenuInfo(IntPtr hmenu, ref MENUINFO lpcmi);

    [DllImport("user32.dll", CharSet=CharSet.Auto)]
    internal static extern int GetMenuString(IntPtr hMenu, int idItem, IntPtr buff, int nMaxCount, int flag);

    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GetSubMenu(IntPtr hMenu, int nPos);

    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int DestroyMenu(IntPtr hMenu);

    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
		internal static extern int RemoveMenu(IntPtr hMenu, int uPosition, int uFlags);

    /// <summary>
    /// With MF_POPUP, uID carries the submenu handle, which is why it is an IntPtr.
    /// </summary>
    [DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern int AppendMenu(IntPtr hMenu, int uFlags, IntPtr uID, IntPtr lpszItem);
		     
    [DllImport("shell32.dll")]
    internal static extern Int32 SHGetMalloc(out IntPtr ppMalloc);

    /// <summary>
    /// Imported by ordinal 256 rather than by name.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint="#256")]
    internal static extern Int32 SHCreateShellFolderView(ref SFV_CREATE pcsfv, out IntPtr ppsv);

    [DllImport("shell32.dll")]
    internal static extern void SHChangeNotify(ShellChangeEvents wEventId, ShellChangeFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

    [DllImport("shell32.dll")]
    internal static extern unsafe IntPtr SHShellFolderView_Message(IntPtr hwnd, Int32 msg, IntPtr **lParam);

    [DllImport("shell32.dll", ExactSpelling=true)]
    internal static extern Int32 SHGetDesktopFolder(out IntPtr ppshf);

    /// <summary>
    /// The string overload identifies the item by path. The IntPtr overload below needs SHGFI_PIDL
    /// in uFlags so that pidl is read as an item ID list, as SysIconIndexFromPIDL does.
    /// </summary>
    [DllImport("shell32.dll", CharSet=CharSet.Auto), SuppressUnmanagedCodeSecurity]
    internal static extern IntPtr SHGetFileInfo(String pszPath, UInt32 dwFileAttributes, ref SHFILEINFO psfi,
                                                UInt32 cbFileInfo, UInt32 uFlags);
    [DllImport("shell32.dll", CharSet=CharSet.Auto), SuppressUnmanagedCodeSecurity]
    internal static extern IntPtr SHGetFileInfo(IntPtr pidl, Int32 dwFileAttributes, 
                                                ref SHFILEINFO psfi, 
                                                Int32 cbFileInfo, Int32 uFlags);

    /// <summary>
    /// The native side keeps only a pointer to lpfn, so the caller must keep the delegate
    /// referenced until UnhookWindowsHookEx. Pass GetCurrentThreadId for a hook on the calling
    /// thread, and have the hook procedure call CallNextHookEx to pass events on.
    /// </summary>
    [DllImport("user32.Dll")]
    internal static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
    
    [DllImport("user32.Dll")]
    internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

    [DllImport("user32.Dll")]
    internal static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

    [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    internal static extern int MultiByteToWideChar(int CodePage, int dwFlags, IntPtr lpMultiByteStr, int cchMultiByte, IntPtr lpWideCharStr, int cchWideChar);

		[DllImport("user32.Dll")]
		internal static extern System.IntPtr CallNextHookEx(System.IntPtr hhk, int nCode, System.IntPtr wParam, System.IntPtr lParam);

    [DllImport("kernel32.dll")]
    internal static extern uint GetCurrentThreadId();

    [DllImport("user32.dll", CharSet=CharSet.Auto)]
    internal static extern Int32 GetWindowText(IntPtr hWnd, IntPtr lpString, Int32 nMaxCount);

    /// <summary>
    /// Private: on 32-bit Windows, user32 exports only GetWindowLong, so callers go through
    /// GetWindowLongInt, which picks the right entry point.
    /// </summary>
    [DllImport("user32.dll", CharSet=CharSet.Auto)]
    private static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);

    /// <summary>
    /// Returns the same message number for the same string in every process, so windows can agree
    /// on a message by name.
    /// </summary>
    [DllImport("user32.dll")]
    internal static extern UInt32 RegisterWindowMessage(string lpString);

    [DllImport("user32.dll")]
    internal static extern IntPtr SetFocus(IntPtr hwnd);

    [DllImport("user32.dll")]
    internal static extern int GetDlgCtrlID(IntPtr hwndCtl);

    [DllImport("user32.dll")]
    internal static extern int IsWindowVisible(IntPtr hwndCtl);

		/// <summary>
		/// A nonzero fByPosition makes uItem a zero-based position instead of a command id.
		/// MENUITEMINFO's cbSize and fMask must be set first.
		/// </summary>
		[DllImport("User32")]
		internal static extern int InsertMenuItem(IntPtr hMenu, UInt32 uItem, int fByPosition, ref MENUITEMINFO lpmii);

    [DllImport("User32", CharSet=CharSet.Auto)]
		internal static extern long InsertMenu(IntPtr hMenu, Int32 nPosition, MenuFlags wFlags, Int32 wIDNewItem, string lpNewItem);

		[DllImport("User32")]
		internal static extern IntPtr CreatePopupMenu();

		[DllImport("User32")]
		internal static extern int SetMenuItemInfo(IntPtr hMenu, UInt32 uItem, int fByPosition, ref MENUITEMINFO lpmii);

		[DllImport("user32.dll", ExactSpelling=true)]
		internal static extern int SetMenuItemBitmaps(IntPtr hMenu, UInt32 uPosition, UInt32 uFlags, IntPtr hBitmapUnchecked, IntPtr hBitmapChecked);

    [DllImport("User32")]
		internal static extern int GetMenuItemInfo(IntPtr hMenu, UInt32 uItem, int fByPosition, ref MENUITEMINFO lpmii);

		[DllImport("user32.dll", ExactSpelling=true)]
		internal static extern int GetMenuItemID(IntPtr hMenu, Int32 nPos);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll")]
		static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(IntPtr hWnd, Int32 hWndInsertAfter, Int32 X, Int32 Y, Int32 cx, Int32 cy, UInt32 uFlags);

		[DllImport("user32.dll")]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll")]
    internal static extern IntPtr LoadImage(IntPtr hinst, String lpszName, UInt32 uType, Int32 cxDesired, Int32 cyDesired, UInt32 fuLoad);

		/// <summary>
		/// GetTickCount under another name: milliseconds since system start as a uint, which wraps
		/// to zero after about 49.7 days.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="GetTickCount")]
		internal static extern uint GTC();


		/// <summary>
		/// With hGlobal zero, the stream allocates its own memory. With release true, the HGLOBAL
		/// is freed when the stream is released.
		/// </summary>
		[DllImport("ole32.dll")]
		internal static extern int CreateStreamOnHGlobal(IntPtr hGlobal,bool release,ref IntPtr pStream);
 

    [DllImport("user32.dll")]
    internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, ref GETTEXTEX wParam, IntPtr lParam);

    [DllImport("shell32.dll")]
    internal static extern int SHGetIconOverlayIndex(string path, int index);

    /// <summary>
    /// The buffer must hold at least MAX_PATH characters; SHGetPathFromIDListInt supplies a
    /// StringBuilder of that capacity.
    /// </summary>
    [DllImport("shell32.dll")]
    internal static extern  Int32 SHGetPathFromIDList(IntPtr pidl, StringBuilder path);
    
    [DllImport("shell32.dll", CharSet=CharSet.Auto)]
    internal static extern Int32 SHGetPathFromIDList(IntPtr pidl, System.IntPtr pszPath);

    /// <summary>
    /// On success, ppidlLast points into pidl rather than to a separate allocation, so it must not
    /// be freed on its own.
    /// </summary>
    [DllImport("shell32.dll", CharSet=CharSet.Auto)]
    internal static extern int SHBindToParent(IntPtr pidl, ref Guid riid, ref IntPtr ppv, 
      ref IntPtr ppidlLast);

    [DllImport("shell32.dll", CharSet=CharSet.Auto)]
    internal static extern IntPtr ILCreateFromPath(string pszPath);

    /// <summary>
    /// The HandleRef overloads keep the managed wrapper of the handle alive until the native call
    /// returns.
    /// </summary>
    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GlobalReAlloc(HandleRef handle, int bytes, int flags);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GlobalLock(HandleRef handle);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GlobalLock(IntPtr handle);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int GlobalSize(HandleRef handle);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool GlobalUnlock(IntPtr handle);

    /// <summary>
    /// These three calls chain together: lock bytes over an HGLOBAL, a compound file created on
    /// those bytes with the STGM_ modes, and GetHGlobalFromILockBytes to get the memory back once
    /// the storage is written.
    /// </summary>
    [DllImport("ole32.dll", CharSet=CharSet.Auto)]
    internal static extern int CreateILockBytesOnHGlobal(IntPtr hGlobal, 
                                                         int fDeleteOnRelease, 
                                                         out IntPtr ppLkbyt);

    [DllImport("ole32.dll", CharSet=CharSet.Auto)]
    internal static extern int StgCreateDocfileOnILockBytes(IntPtr plkbyt, uint grfMode, 
                                                            uint reserved, out IntPtr ppstgOpen);

    [DllImport("ole32.dll", CharSet=CharSet.Auto)]
    internal static extern int GetHGlobalFromILockBytes(IntPtr pLkbyt, out IntPtr phglobal);

    /// <summary>
    /// The RtlMoveMemory aliases take cb in bytes, not characters, so copying n UTF-16 chars needs
    /// cb = 2 * n.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory", ExactSpelling=true, SetLastError=false, CharSet=CharSet.Unicode)]
    internal static extern void CopyMemoryW(IntPtr pdst, Char [] psrc, int cb);

    /// <summary>
    /// The string is marshalled as ANSI bytes here, so cb counts one byte per character.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory", ExactSpelling=true, SetLastError=false, CharSet=CharSet.Ansi)]
    internal static extern void CopyMemoryA(IntPtr pdst, String psrc, int cb);

    /// <summary>
    /// Called with bufferBytes 0, it returns the byte count the conversion needs without writing
    /// anything.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint="WideCharToMultiByte", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    internal static extern int WideCharToMultiByte(int codePage, int flags, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string wideStr, int chars, [System.Runtime.InteropServices.InAttribute, System.Runtime.InteropServices.Out()] byte[] pOutBytes, int bufferBytes, System.IntPtr defaultChar, System.IntPtr pDefaultUsed);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool GlobalUnlock(HandleRef handle);

    [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory", ExactSpelling=true, SetLastError=false)]
    internal static extern void CopyMemory(IntPtr pdst, byte[] psrc, int cb);

    [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory", ExactSpelling=true, SetLastError=false, CharSet=CharSet.Unicode)]
    internal static extern void CopyMemoryW(IntPtr pdst, string psrc, int cb);

    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GlobalAlloc(int uFlags, int dwBytes);
    
    [DllImport("kernel32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern IntPtr GlobalFree(HandleRef handle);

    [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
    internal static extern int lstrlen(string s);

    [DllImport("shlwapi.dll")]
    internal static extern int AssocCreate(Guid clsid, ref Guid iid, out IQueryAssociations qa);

    [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

    [DllImport("ole32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int OleSetClipboard(IOleDataObject pDataObj);

    /// <summary>
    /// lpcbName is in/out: on entry it gives the name buffer size in characters, and on return it
    /// holds the length written. It must be reset before each call of an enumeration loop.
    /// </summary>
    [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
    internal static extern int RegEnumKeyEx(IntPtr hKey, int dwIndex, IntPtr lpName, [In, Out] ref int lpcbName, IntPtr lpReserved, IntPtr lpClass, IntPtr lpcbClass, ref FILETIME lpftLastWriteTime);

    /// <summary>
    /// A key opened here must be closed with RegCloseKey. The IntPtr overload lets the subkey be
    /// passed as a pointer, including a null one.
    /// </summary>
    [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
    internal static extern int RegOpenKeyEx(IntPtr hKey, string lpSubKey, int ulOptions, int samDesired, [In, Out] ref IntPtr hkResult);

    [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
    internal static extern int RegOpenKeyEx(IntPtr hKey, IntPtr lpSubKey, int ulOptions, int samDesired, [In, Out] ref IntPtr hkResult);

    [DllImport("advapi32.dll", ExactSpelling=true)]
    internal static extern int RegCloseKey(IntPtr hKey);

    /// <summary>
    /// With lpData zero, lpcbData returns the size the value needs, so a caller can allocate and
    /// then query again.
    /// </summary>
    [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
    internal static extern int RegQueryValueEx(IntPtr hKey, IntPtr lpValueName,
                                               IntPtr lpReserved, IntPtr lpType, IntPtr lpData, ref int lpcbData);

    [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
    internal static extern int RegQueryValueEx(IntPtr hKey, String lpValueName,
                                               IntPtr lpReserved, ref int lpType, IntPtr lpData, ref int lpcbData);

    /// <summary>
    /// In the CryptoAPI, a hash is created from a context acquired with CryptAcquireContext, filled
    /// with CryptHashData, and checked with CryptVerifySignature against a key from CryptImportKey.
    /// Hash, key and context are each freed by their own destroy or release call.
    /// </summary>
    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptReleaseContext(IntPtr hProv, int dwFlags);

    [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
    internal static extern bool CryptVerifySignature(IntPtr hHash, IntPtr pbSignature, int dwSigLen,
                                                     IntPtr hPubKey, IntPtr sDescription, int dwFlags);

    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptDestroyKey(IntPtr hKey);

    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptImportKey(IntPtr hProv, IntPtr pbData, int dwDataLen,
                                               IntPtr hPubKey, int dwFlags, [In, Out] ref IntPtr phKey);

    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptHashData(IntPtr hHash, IntPtr pbData, int dwDataLen, int dwFlags);

    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptDestroyHash(IntPtr hHash);

    [DllImport("advapi32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern bool CryptCreateHash(IntPtr hProv, int Algid, IntPtr hKey,
                                                int dwFlags, [In, Out] ref IntPtr phHash);

    [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
    internal static extern bool CryptAcquireContext ([In, Out] ref IntPtr hCryptProv, String pszContainer,
                                                     String pszProvider, Int32 dwProvType, UInt32 dwFlags);

    /// <summary>
    /// Returns -1 when the menu has no default item.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int GetMenuDefaultItem(IntPtr hMenu, uint byPos, uint flags);

    [DllImport("user32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int GetMenuState(IntPtr hMenu, int uId, int uFlags);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr GetModuleHandle(string modName);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true)]
    public static extern IntPtr LoadLibrary(string libFilename);

    [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
    public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

    /// <summary>
    /// Blocks until the drag ends; finalEffect receives the effect the drop target chose.
    /// </summary>
    [DllImport("ole32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
    internal static extern int DoDragDrop(IOleDataObject dataObject, IOleDropSource dropSource, int allowedEffects, ref int finalEffect);

    [DllImport("shell32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int SHCreateShellItemArray(IntPtr pidlParent, IntPtr psf, uint cidl, IntPtr* ppidl, IntPtr* ppsiItemArray);

    [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
    internal static extern int GetDriveType(string lpRootPathName);

    [DllImport("comctl32.dll", CharSet=CharSet.Auto)]
    internal static extern IntPtr PropertySheet(ref PROPSHEETHEADER lppsph);

    /// <summary>
    /// A BSTR from SysAllocString must be freed with SysFreeString.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern IntPtr SysAllocString([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr), In] string s);

    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern void SysFreeString(IntPtr pbstr);

    /// <summary>
    /// FileTimeToLocalFileTime, FileTimeToSystemTime and SystemTimeToVariantTime together turn a
    /// UTC FILETIME into a local OLE date value.
    /// </summary>
    [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
    internal static extern int FileTimeToSystemTime(ref FILETIME lpFileTime, out SYSTEMTIME lpSystemTime);

    [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
    internal static extern int FileTimeToLocalFileTime(ref FILETIME lpFileTime, out FILETIME lpLocalFileTime);

    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern int SystemTimeToVariantTime(ref SYSTEMTIME lpSystemTime, out long pvtime);

    /// <summary>
    /// Initialise a VARIANT with VariantInit before use. VariantClear frees what it owns, such as a
    /// BSTR, before the VARIANT is reused or dropped.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern void VariantInit(ref PropertySystem.VARIANT pvarg);

    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern int VariantChangeType(
      ref PropertySystem.VARIANT pvargDest,
      ref PropertySystem.VARIANT pvarSrc,
      short wFlags, 
      PropertySystem.PropertyType vt);

    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern int VariantClear(ref PropertySystem.VARIANT pvarg);

    /// <summary>
    /// VarCmp compares two VARIANTs under the given lcid and returns less, equal, greater or null
    /// as 0, 1, 2 or 3.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet=CharSet.Auto)]
    internal static extern int VarCmp (
      ref PropertySystem.VARIANT pvarLeft,
      ref PropertySystem.VARIANT pvarRight,
      uint lcid, 
      uint dwFlags);


    #endregion

    // wrapping pointer operation that does not do range checking
    internal static IntPtr AdvancePtr(IntPtr ptr, int amount)
    {
      unsafe
      {
        // Byte-sized pointer arithmetic, so amount counts bytes and may be negative, e.g. ptr
        // 0x1000 with amount 8 gives 0x1008.
        return (IntPtr)((byte *)ptr + amount);
      }
    }

		internal static bool IsVistaOrHigher {
      get {
        // Queried on every access; unlike OSVersion, nothing is cached.
        OSVERSIONINFO osvi = new OSVERSIONINFO();
        osvi.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osvi);
        Win32.GetVersionEx(ref osvi);
        // Major version 6 and above counts, e.g. 5.1 gives false and 6.0 gives true.
        return osvi.dwMajorVersion >= 6;
      }
		}

    internal static bool IsWin7OrHigher {
      get {
        OSVERSIONINFO osvi = new OSVERSIONINFO();
        osvi.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osvi);
        Win32.GetVersionEx(ref osvi);
        // Major version 6 needs minor version 1 or more, and any later major passes: 6.0 gives
        // false, 6.1 gives true, 10.0 gives true.
        bool v7 = osvi.dwMajorVersion == 6 && osvi.dwMinorVersion >= 1;
        if (v7) return true;
        return osvi.dwMajorVersion > 6;
      }
    }

    internal static int OSVersion {
			get {
				// GetShell32Version returns 0 on failure. Since 0 is not -1, a failed lookup is
				// cached as well and never retried.
				if(osVersion == -1) {
          osVersion = GetShell32Version();
				}
				return osVersion;
			}
		}


		internal static int MAKELONG(UInt16 l, UInt16 h)
		{
			// The UInt16 arguments widen to int, e.g. MAKELONG(0, 6) = 0x00060000. A high word of
			// 0x8000 or more makes the result negative.
			return h << 16 | l;
		}

		internal static bool IsExactlyXP {
			get {
				if(isExactlyXP == -1) {
					// True when shell32's packed version is at least 6.0 (0x00060000) while the OS
					// major version is below 6.
					if(OSVersion >= MAKELONG(0, 6) && !IsVistaOrHigher) {
							isExactlyXP = 1;
					} else {
						isExactlyXP = 0;
					}
				}
				return isExactlyXP == 1 ? true : false;
			}
		}

    internal static bool SUCCEEDED(int hr)
    {
      return hr >= 0;
    }


    internal static int GetShell32Version()
    {
      try
      {
        DLLVERSIONINFO dvi = new DLLVERSIONINFO();
        dvi.cbSize = Marshal.SizeOf(dvi);
        int hr = Win32.DllGetVersion_Shell32(ref dvi);
        if(SUCCEEDED(hr)) {
					// Puts the major version in the high word so that packed versions order by
					// major, then minor: shell32 6.1 packs to 0x00060001, above MAKELONG(0, 6).
					return MAKELONG((UInt16)dvi.dwMinorVersion, (UInt16)dvi.dwMajorVersion);
        }
      } catch(Exception e) {
				Log.Warn(e);
			}
      return 0;
    }

		internal static bool IsCurrentProcessExplorerEXE {
			get {
				if(isCurrentProcessExplorerEXE == -1) {
					string exstr = "\\explorer.exe";
					IntPtr filePathPtr = Marshal.AllocCoTaskMem(MAX_PATH * Marshal.SystemDefaultCharSize);
					// A NULL module handle asks for the path of the executable that started the
					// current process; the buffer holds MAX_PATH characters.
					Win32.GetModuleFileName(Win32.NULL, filePathPtr, MAX_PATH);
					string filePath = Marshal.PtrToStringAuto(filePathPtr);
					Marshal.FreeCoTaskMem(filePathPtr);
					// The backslash in the suffix keeps a file such as myexplorer.exe from
					// matching. Lowercasing makes the test case-insensitive.
					if(filePath.ToLower().EndsWith(exstr)) {
						isCurrentProcessExplorerEXE = 1;
					} else {
						isCurrentProcessExplorerEXE = 0;
					}
				}
        return isCurrentProcessExplorerEXE == 1 ? true : false;
			}
		}

    static Win32()
    {
      // A character size of 1 means CharSet.Auto imports use ANSI, so the ANSI verb and help-text
      // flags are chosen; otherwise the W flags are.
      if (Marshal.SystemDefaultCharSize == 1)
      {
        GCS_VERB = GCS_VERBA;
        GCS_HELPTEXT = GCS_HELPTEXTA;
      }
      else
      {
        GCS_VERB = GCS_VERBW;
        GCS_HELPTEXT = GCS_HELPTEXTW;
      }
    }

    internal static uint HIWORD(uint num)
    {
      // For 0x00050003, HIWORD gives 5 and LOWORD gives 3; both are unsigned.
      return num >> 16;
    }

    internal static uint LOWORD(uint num)
    {
      return num & 0xFFFF;
    }

    internal static int HIWORD(IntPtr num)
    {
      // Goes through short, so the word is sign-extended: a high word of 0xFFFF gives -1, not
      // 65535. Bits above 32 in a 64-bit value are masked away.
      return (short)(((long)num >> 16) & 0xFFFF);
    }

    internal static int LOWORD(IntPtr num)
    {
      // Same sign extension as the IntPtr HIWORD: an lParam of 0x0000FFFF gives -1.
      return (short)((long)num & 0xFFFF);
    }

    internal static int HRESULT_CODE(int hr)
    {
      // Keeps the low 16 bits as a signed short, e.g. 0x80070005 gives 5, while codes of 0x8000 or
      // more come back negative.
      return (short)(hr & 0xFFFF);
    }

    internal static unsafe void FillMemory(IntPtr Destination, int Length, byte value)
    {
      byte *ptr = (byte *)Destination;
      // Writes value to each of Length bytes from Destination; a Length of zero or less writes
      // nothing.
      for (int i = 0; i < Length; ++i)
      {
        ptr[i] = value;
      }
    }

    internal static IntPtr CopyIcon(IntPtr hIcon, Int32 cx, Int32 cy)
    {
      // Flags 0 and the given cx, cy return a new icon handle sized as requested, which the caller
      // owns and must destroy; 0 for cx or cy keeps the source size on that axis.
      return CopyImage(hIcon, IMAGE_ICON, cx, cy, 0);
    }


    internal static int MakeLong(int high, int low)
		{
			// Unlike MAKELONG, the high word comes first and low is masked, e.g. MakeLong(2, -1) =
			// 0x0002FFFF.
			return (high << 16) | (low & 0xFFFF);
		}

    internal static string GetFileType(string path)
    {
      SHFILEINFO sfi = new SHFILEINFO();
      // Without SHGFI_USEFILEATTRIBUTES, the shell looks at the real file or folder at path, so it
      // must exist.
      Win32.SHGetFileInfo(path, 0,
        ref sfi, (uint)Marshal.SizeOf(sfi),
        Win32.SHGFI_TYPENAME);
      return sfi.szTypeName;
    }

    internal static string GetFileTypeFromExtension(string path)
    {
      SHFILEINFO sfi = new SHFILEINFO();
      // SHGFI_USEFILEATTRIBUTES with FILE_ATTRIBUTE_NORMAL makes the shell answer from the name's
      // extension alone, so the file need not exist.
      Win32.SHGetFileInfo(path, Win32.FILE_ATTRIBUTE_NORMAL,
        ref sfi, (uint)Marshal.SizeOf(sfi),
        (Win32.SHGFI_TYPENAME | Win32.SHGFI_USEFILEATTRIBUTES));
      return sfi.szTypeName;
    }

    internal static int SysIconIndexFromPath(string path, uint flags)
    {
      SHFILEINFO shFileInfo = new SHFILEINFO();
      // Callers add size or state flags such as SHGFI_SMALLICON or SHGFI_OPENICON. The forced
      // SHGFI_SYSICONINDEX makes iIcon an index into the system image list rather than an icon
      // handle, so there is nothing to free.
      Win32.SHGetFileInfo(path, 0, ref shFileInfo,
        (uint)Marshal.SizeOf(shFileInfo),
        flags | Win32.SHGFI_SYSICONINDEX |
        Win32.SHGFI_SHELLICONSIZE
        );
      return shFileInfo.iIcon;
    }

    internal static int SysIconIndexFromPIDL(IntPtr pidl, int flags)
    {
      SHFILEINFO shFileInfo = new SHFILEINFO();
      // SHGFI_PIDL makes SHGetFileInfo read pidl as an item ID list; this goes through the IntPtr
      // overload.
      Win32.SHGetFileInfo(pidl, 0, ref shFileInfo,
        Marshal.SizeOf(shFileInfo),
        flags | Win32.SHGFI_SYSICONINDEX |
        Win32.SHGFI_SHELLICONSIZE | Win32.SHGFI_PIDL
        );
      return shFileInfo.iIcon;
    }

    internal static int SysIconIndexFromExtension(String extension, uint flags)
    {
      SHFILEINFO shFileInfo = new SHFILEINFO();

      // Only the extension's registration is consulted, as in GetFileTypeFromExtension, so no file
      // on disk is touched.
      Win32.SHGetFileInfo(extension, Win32.FILE_ATTRIBUTE_NORMAL, ref shFileInfo,
        (uint)Marshal.SizeOf(shFileInfo),
        flags | Win32.SHGFI_SYSICONINDEX |
        Win32.SHGFI_SHELLICONSIZE | Win32.SHGFI_USEFILEATTRIBUTES);
      return shFileInfo.iIcon;
    }

    internal static bool IsUnicode
    {
      get 
      {
        return Marshal.SystemDefaultCharSize == 1 ? false : true;
      }
    }

    #region Windows functions
    internal static IntPtr GetWindowLongInt(IntPtr hWnd, int nIndex) 
    {
      // In a 32-bit process the exported GetWindowLong is used. In a 64-bit process,
      // GetWindowLongPtr returns the full pointer-sized value.
      if (IntPtr.Size == 4)
      {
				return (IntPtr)GetWindowLong(hWnd, nIndex);
      }
      else
      {
				return GetWindowLongPtr(hWnd, nIndex);
      }
    }

    internal static string SHGetPathFromIDListInt(IntPtr pidl)
    {
      // MAX_PATH characters is the buffer size SHGetPathFromIDList expects to write into.
      StringBuilder buff = new StringBuilder(Win32.MAX_PATH);
      Win32.SHGetPathFromIDList(pidl, buff);
      return buff.ToString();
    }

    internal static void ExtensionAddApproved(Type t)
    {
      // CreateSubKey opens the key if it exists and creates it otherwise. Writing under
      // HKEY_LOCAL_MACHINE needs administrative rights, and an exception is raised without them.
      RegistryKey rk = Registry.LocalMachine.CreateSubKey(
          "Software\\Microsoft\\Windows\\CurrentVersion\\Shell Extensions\\Approved");
      // The value name is the type's GUID in braces ("B" format) and its data is the type's short
      // name.
      rk.SetValue(t.GUID.ToString("B"), t.Name);
      rk.Close();
    }

    internal static void ExtensionRemoveApproved(Type t)
    {
      RegistryKey rk = Registry.LocalMachine.CreateSubKey(
          "Software\\Microsoft\\Windows\\CurrentVersion\\Shell Extensions\\Approved");
      // throwOnMissingValue is false, so removing a type that was never approved does nothing.
      rk.DeleteValue(t.GUID.ToString("B"), false);
      rk.Close();
    }

    // Writes value little-endian into b at offset.
    internal static void WriteInt32(byte [] b, int offset, Int32 value)
    {
      // Least significant byte first: 0x01020304 at offset 0 gives bytes 04 03 02 01. If offset +
      // 3 is past the array end, the earlier bytes are already written when the exception is
      // thrown.
      b[offset] = (byte)value;
      b[offset + 1] = (byte)(value >> 8);
      b[offset + 2] = (byte)(value >> 16);
      b[offset + 3] = (byte)(value >> 24);
    }

    internal static void WriteInt16(byte [] b, int offset, Int16 value)
    {
      b[offset] = (byte)value;
      b[offset + 1] = (byte)(value >> 8);
    }

    // string marshalling: this stuff is not necessary for Win32/C++ because there
    // the encoding is one byte per character to begin with

    // copy a string to ASCII buffer, including the NULL terminator. Truncates
    // to fit buffer, making sure to make it NULL terminated
    internal static void StringCopyToUnmanagedMemA(string str, IntPtr unmanagedMem, UInt32 unmanagedMemBytes)
    {
      // allocate a buffer that holds the string and the NULL
      byte [] ascii = Encoding.ASCII.GetBytes(str);
      // Encoding.ASCII turns each character outside 0–127 into '?', so len equals str.Length. For
      // example, "hello" into a 4-byte buffer fails 6 > 4, so len becomes 3 and "hel" plus a zero
      // byte is written.
      int len = ascii.Length;
      // The int and uint operands are compared as long. A buffer of 0 bytes makes the
      // length -1 here, and Marshal.Copy then throws.
      if (len + 1 > unmanagedMemBytes)
      {
        // truncate to make the string fit, the +1 is for the NULL
        len = (int)unmanagedMemBytes - 1;
      }
      // blast the string into the IntPtr, byte for byte
      Marshal.Copy(ascii, 0, unmanagedMem, len);
      // NULL terminate
      Marshal.WriteByte(unmanagedMem, len, 0);
    }

    // copy a string to UNICODE buffer, including the NULL terminator. Truncates
    // to fit buffer, making sure to make it NULL terminated
    // RETURN VALUE: the number of bytes used in the buffer, including the NULL (because)
    // this isn't always unmanagedMemBytes
    internal static int StringCopyToUnmanagedMemW(string str, IntPtr unmanagedMem, UInt32 unmanagedMemBytes)
    {
      // allocate a buffer that holds the string and the NULL
      byte [] Unicode = Encoding.Unicode.GetBytes(str);
      // UTF-16LE takes two bytes per char. "abc" (6 bytes) into a 6-byte buffer fails 8 > 6, so
      // len becomes 4, "ab" and a two-byte zero are written, and the method returns 6. Into a
      // 100-byte buffer it returns 8.
      int len = Unicode.Length;
      if (len + 2 > unmanagedMemBytes)
      {
        // truncate to make the string fit, the +2 is for the NULL
        len = (int)unmanagedMemBytes - 2;
      }
      // blast the string into the IntPtr, byte for byte
      Marshal.Copy(Unicode, 0, unmanagedMem, len);
      // NULL terminate
      Marshal.WriteByte(unmanagedMem, len, 0); 
      // The second zero byte completes the two-byte UTF-16 terminator.
      Marshal.WriteByte(unmanagedMem, len + 1, 0);
      return len + 2;
    }

    // copies a string onto a UNICODE unmanaged buffer, including the NULL terminator
    // RETURN VALUE: the number of bytes in the buffer. 
    internal static int StringCopyToUnmanagedMemW1(string str, IntPtr unmanagedMem, UInt32 unmanagedMemBytes)
    {
      // allocate a buffer that holds the string and the NULL
      byte [] Unicode = Encoding.Unicode.GetBytes(str);
      // Same steps and return value as StringCopyToUnmanagedMemW: for example "abc" into a 6-byte
      // buffer becomes "ab", a two-byte terminator, and a result of 6.
      int len = Unicode.Length;
      if (len + 2 > unmanagedMemBytes)
      {
        // truncate to make the string fit, the +2 is for the NULL
        len = (int)unmanagedMemBytes - 2;
      }
      // blast the string into the IntPtr, byte for byte
      Marshal.Copy(Unicode, 0, unmanagedMem, len);
      // NULL terminate
      Marshal.WriteByte(unmanagedMem, len, 0); 
      Marshal.WriteByte(unmanagedMem, len + 1, 0);
      return len + 2;
    }

    // retrieve desktop shell folder interface
    internal static IShellFolder GetSHDesktop()
    {
      IntPtr pshd;
      Win32.SHGetDesktopFolder(out pshd);
      // The runtime callable wrapper holds its own COM reference, so the raw pointer's reference
      // from SHGetDesktopFolder is released straight away. The result is null if the object does
      // not implement IShellFolder.
      IShellFolder ret = Marshal.GetObjectForIUnknown(pshd) as IShellFolder;
      Marshal.Release(pshd);
      return ret;
    }

    // emulates MAKEINTRESOURCE macro
    // used in DLGCALLBACKHANDLER

    // NOTE: DANGER: this routine does NOT match what the MSDN documentation indicates
    // MAKEINTRESOURCE is for RESOURCE strings, which are currently regarded as
    // unused in all operating systems
    internal static IntPtr MAKEINTRESOURCE(int i)
    {
      // The int is cut to 16 bits and sign-extended: 0 to 32767 pass unchanged, while 40000
      // becomes -25536.
      return (IntPtr)(short)i;
    }

    internal static IntPtr LoadProc(string dllName, string procName)
    {
      // GetModuleHandle finds an already loaded module without loading it. Only when that fails is
      // LoadLibrary tried; nothing here frees the module it loads.
      IntPtr hInst = GetModuleHandle(dllName);
      if(hInst == IntPtr.Zero) {
        hInst = LoadLibrary(dllName);
      }
      if(hInst == IntPtr.Zero) {
        return IntPtr.Zero;
      }
      // GetProcAddress only takes ANSI names, which is why it is declared with CharSet.Ansi. It
      // returns zero when the module has no such export.
      return GetProcAddress(hInst, procName);
    }

    #endregion

  }
}
