using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// SHCOLUMNID: a property set id and a property id.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ColumnId
	{
		internal Guid guid;
		internal uint pid;
	}

	/// <summary>
	/// CMINVOKECOMMANDINFO as the shell passes it to IContextMenu.InvokeCommand.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CMINVOKECOMMANDINFO
	{
		internal uint cbSize;
		internal InvokeCommandMask fMask;
		internal IntPtr hwnd;
		internal IntPtr lpVerb;
		internal IntPtr lpParameters;
		internal IntPtr lpDirectory;
		internal int nShow;
		internal uint dwHotKey;
		internal IntPtr hIcon;
	}

	/// <summary>
	/// DRAWITEMSTRUCT for owner-drawn menu items.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DRAWITEMSTRUCT
	{
		internal int CtlType;
		internal int CtlID;
		internal int itemID;
		internal int itemAction;
		internal int itemState;
		internal IntPtr hwndItem;
		internal IntPtr hDC;
		internal RECT rcItem;
		internal IntPtr itemData;
	}

	/// <summary>
	/// CWPSTRUCT as a WH_CALLWNDPROC hook receives it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CWPSTRUCT
	{
		internal IntPtr lParam;
		internal IntPtr wParam;
		internal uint message;
		internal IntPtr hwnd;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct POINTL
	{
		internal int x;
		internal int y;
	}

	/// <summary>
	/// TBINFO answered to SFVM_GETBUTTONINFO.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TBINFO
	{
		internal uint cbuttons;
		internal uint uFlags;
	}

	/// <summary>
	/// SFV_CREATE for SHCreateShellFolderView: the folder and its view callback.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SFV_CREATE
	{
		internal uint cbSize;
		[MarshalAs(UnmanagedType.Interface)]
		internal IShellFolder pshf;
		[MarshalAs(UnmanagedType.Interface)]
		internal IShellView psvOuter;
		[MarshalAs(UnmanagedType.Interface)]
		internal IShellFolderViewCB psfvcb;

		internal SFV_CREATE(NSEFolder folder, NSEFolder callback)
		{
			cbSize = (uint)Marshal.SizeOf(typeof(SFV_CREATE));
			pshf = folder;
			psvOuter = null;
			psfvcb = callback;
		}
	}

	/// <summary>
	/// CATEGORY_INFO: display flags and a name of up to 260 characters.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct CATEGORY_INFO
	{
		internal CATEGORYINFO_FLAGS cif;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		internal string wszName;
	}

	/// <summary>
	/// STATSTG as IStream.Stat fills it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct _STATSTG
	{
		internal IntPtr pwcsName;
		internal uint type;
		internal ulong cbSize;
		internal long mtime;
		internal long ctime;
		internal long atime;
		internal uint grfMode;
		internal uint grfLocksSupported;
		internal Guid clsid;
		internal uint grfStateBits;
		internal uint reserved;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct DLLVERSIONINFO
	{
		internal int cbSize;
		internal int dwMajorVersion;
		internal int dwMinorVersion;
		internal int dwBuildNumber;
		internal int dwPlatformID;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct SYSTEMTIME
	{
		internal ushort wYear;
		internal ushort wMonth;
		internal ushort wDayOfWeek;
		internal ushort wDay;
		internal ushort wHour;
		internal ushort wMinute;
		internal ushort wSecond;
		internal ushort wMilliseconds;
	}

	/// <summary>
	/// FILETIME: 100-nanosecond intervals since 1601 in two 32-bit halves.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct FILETIME
	{
		internal uint dwLowDateTime;
		internal uint dwHighDateTime;

		internal static FILETIME FromTicks(long fileTime)
		{
			FILETIME ft = new FILETIME();
			ft.dwLowDateTime = unchecked((uint)fileTime);
			ft.dwHighDateTime = unchecked((uint)(fileTime >> 32));
			return ft;
		}

		internal long ToTicks()
		{
			return ((long)dwHighDateTime << 32) | dwLowDateTime;
		}
	}

	/// <summary>
	/// SHELLEXECUTEINFO in its ANSI form, matching Win32.ShellExecuteEx.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ShellExecuteInfo
	{
		internal uint cbSize;
		internal ShellExecuteOptions fMask;
		internal IntPtr hwnd;
		internal string lpVerb;
		internal string lpFile;
		internal string lpParameters;
		internal string lpDirectory;
		internal int nShow;
		internal IntPtr hInstApp;
		internal IntPtr lpIDList;
		internal string lpClass;
		internal IntPtr hkeyClass;
		internal uint dwHotKey;
		internal IntPtr hIcon;
		internal IntPtr hProcess;
	}

	internal delegate int EnumChildWindowProc(IntPtr hWnd, IntPtr lParam);
}
