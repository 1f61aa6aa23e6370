using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Windows constants and window-text helpers that the framework calls.
	/// </summary>
	internal partial class Win32
	{
		internal const int E_INVALIDARG = unchecked((int)0x80070057);
		internal const int GMEM_DDESHARE = 0x2000;
		internal const uint STGTY_STREAM = 2;
		internal const uint LOCK_EXCLUSIVE = 2;
		internal const uint SVGIO_SELECTION = 1;
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOZORDER = 0x0004;
		internal const int SWP_NOACTIVATE = 0x0010;
		internal const int CMB13 = 0x047C;
		internal const uint CBS_DROPDOWNLIST = 0x0003;

		private const uint GT_DEFAULT = 0;
		private const uint CP_UNICODE = 1200;
		private const int WM_GETTEXTLENGTH = 0x000E;

		/// <summary>
		/// Queries unk for riid into *ppv and releases unk; returns the HRESULT of the query.
		/// </summary>
		internal static unsafe int QueryAndRelease(IntPtr unk, ref Guid riid, IntPtr* ppv)
		{
			try
			{
				IntPtr result;
				int hr = Marshal.QueryInterface(unk, ref riid, out result);
				*ppv = result;
				return hr;
			}
			finally
			{
				Marshal.Release(unk);
			}
		}

		/// <summary>
		/// The window's text; empty when it has none.
		/// </summary>
		internal static string GetWindowText(IntPtr hWnd)
		{
			int length = SendMessage(hWnd, WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero).ToInt32();
			if(length <= 0)
			{
				return string.Empty;
			}
			int chars = length + 1;
			IntPtr buffer = Marshal.AllocCoTaskMem(chars * Marshal.SystemDefaultCharSize);
			try
			{
				int copied = GetWindowText(hWnd, buffer, chars);
				return copied <= 0 ? string.Empty : Marshal.PtrToStringAuto(buffer, copied);
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
		}

		/// <summary>
		/// The window's class name, such as "Edit".
		/// </summary>
		internal static string GetWindowClassName(IntPtr hWnd)
		{
			const int chars = 256;
			IntPtr buffer = Marshal.AllocCoTaskMem(chars * Marshal.SystemDefaultCharSize);
			try
			{
				int copied = GetClassName(hWnd, buffer, chars);
				return copied <= 0 ? string.Empty : Marshal.PtrToStringAuto(buffer, copied);
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
		}

		/// <summary>
		/// The text of a rich edit control, read with EM_GETTEXTEX as UTF-16.
		/// </summary>
		internal static string GetWindowTextRichEdit(IntPtr hWnd)
		{
			int length = SendMessage(hWnd, WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero).ToInt32();
			if(length <= 0)
			{
				return string.Empty;
			}
			int bytes = (length + 1) * 2;
			IntPtr buffer = Marshal.AllocCoTaskMem(bytes);
			try
			{
				GETTEXTEX gt = new GETTEXTEX();
				gt.cb = (uint)bytes;
				gt.flags = GT_DEFAULT;
				gt.codepage = CP_UNICODE;
				SendMessage(hWnd, EM_GETTEXTEX, ref gt, buffer);
				return Marshal.PtrToStringUni(buffer) ?? string.Empty;
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
		}
	}
}
