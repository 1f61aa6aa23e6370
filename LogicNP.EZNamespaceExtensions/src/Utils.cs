using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Shell helpers for extensions.
	/// </summary>
	public static class Utils
	{
		private const int CWM_GETISHELLBROWSER = 0x407;
		private const uint SBSP_DEFBROWSER = 0;
		private const uint STGM_CREATE = 0x1000;
		private const uint STGM_READWRITE = 0x2;
		private const uint STGM_SHARE_EXCLUSIVE = 0x10;

		/// <summary>
		/// Lower-case words that mark a common dialog's title as an open dialog.
		/// </summary>
		internal static readonly string[] OpenDialogWordList = { "open", "browse", "select", "choose", "insert", "attach", "import", "upload", "load" };

		/// <summary>
		/// Lower-case words that mark a common dialog's title as a save dialog.
		/// </summary>
		internal static readonly string[] SaveDialogWordList = { "save", "export" };

		/// <summary>
		/// The absolute pidl of a path or parsing name (such as "::{clsid}"); zero if it cannot be
		/// parsed. The caller frees it.
		/// </summary>
		public static IntPtr PIDLFromPath(string path)
		{
			if(string.IsNullOrEmpty(path))
			{
				return IntPtr.Zero;
			}
			return Win32.ILCreateFromPath(path);
		}

		/// <summary>
		/// Opens path in the Explorer window that owns hWnd, or in a new window when hWnd has no
		/// shell browser. Returns false when the path cannot be parsed or browsing fails.
		/// </summary>
		public static bool BrowseTo(string path, IntPtr hWnd)
		{
			IntPtr pidl = PIDLFromPath(path);
			if(pidl == IntPtr.Zero)
			{
				return false;
			}
			try
			{
				IntPtr p = hWnd == IntPtr.Zero ? IntPtr.Zero :
					Win32.SendMessage(hWnd, CWM_GETISHELLBROWSER, IntPtr.Zero, IntPtr.Zero);
				IShellBrowser sb = p == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(p) as IShellBrowser;
				if(sb != null)
				{
					return sb.BrowseObject(pidl, SBSP_DEFBROWSER) >= 0;
				}

				ShellExecuteInfo sei = new ShellExecuteInfo();
				sei.cbSize = (uint)Marshal.SizeOf(typeof(ShellExecuteInfo));
				sei.fMask = ShellExecuteOptions.IdList | ShellExecuteOptions.ClassName;
				sei.lpIDList = pidl;
				sei.lpClass = "folder";
				sei.hwnd = hWnd;
				sei.nShow = (int)ShowWindowStyle.ShowNormal;
				return Win32.ShellExecuteEx(ref sei) != 0;
			}
			finally
			{
				PIDL.Free(pidl);
			}
		}

		/// <summary>
		/// The shell's type name for the extension of path ("Text Document" for "a.txt"). The
		/// file need not exist.
		/// </summary>
		public static string GetFileTypeFromExtension(string path)
		{
			return Win32.GetFileTypeFromExtension(path);
		}

		/// <summary>
		/// Copies a native IStorage (as dropped by a mail client for a message) into a compound
		/// file in memory and returns its bytes as a stream.
		/// </summary>
		public static Stream GetStreamFromStorage(IntPtr pStorage)
		{
			IntPtr lockBytes = IntPtr.Zero;
			IntPtr pDest = IntPtr.Zero;
			try
			{
				Marshal.ThrowExceptionForHR(Win32.CreateILockBytesOnHGlobal(IntPtr.Zero, 1, out lockBytes));
				Marshal.ThrowExceptionForHR(Win32.StgCreateDocfileOnILockBytes(lockBytes,
					STGM_CREATE | STGM_READWRITE | STGM_SHARE_EXCLUSIVE, 0, out pDest));

				IStorage source = (IStorage)Marshal.GetObjectForIUnknown(pStorage);
				Marshal.ThrowExceptionForHR(source.CopyTo(0, IntPtr.Zero, IntPtr.Zero, pDest));
				IStorage dest = (IStorage)Marshal.GetObjectForIUnknown(pDest);
				Marshal.ThrowExceptionForHR(dest.Commit(0));
				Marshal.ReleaseComObject(dest);

				IntPtr hGlobal;
				Marshal.ThrowExceptionForHR(Win32.GetHGlobalFromILockBytes(lockBytes, out hGlobal));
				int size = Win32.GlobalSize(new HandleRef(null, hGlobal));
				byte[] bytes = new byte[size];
				IntPtr data = Win32.GlobalLock(hGlobal);
				Marshal.Copy(data, bytes, 0, size);
				Win32.GlobalUnlock(hGlobal);
				return new MemoryStream(bytes);
			}
			finally
			{
				if(pDest != IntPtr.Zero) Marshal.Release(pDest);
				if(lockBytes != IntPtr.Zero) Marshal.Release(lockBytes);
			}
		}
	}
}
