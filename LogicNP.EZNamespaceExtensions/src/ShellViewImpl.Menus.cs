using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Frame menu and toolbar merging of the custom view, and its IFolderView.GetFolder.
	/// </summary>
	internal partial class ShellViewImpl
	{
		/// <summary>
		/// On activation, builds a shared menu with the browser's groups and lets the folder merge
		/// its frame menu items (ids from FIRST_CMD_ID on, after the toolbar buttons). On
		/// deactivation, the shared menu is taken down again.
		/// </summary>
		internal unsafe void MergeMenus(uint uState)
		{
			if (shellBrowser == null)
			{
				return;
			}

			if (hMenu != IntPtr.Zero)
			{
				shellBrowser.SetMenuSB(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				shellBrowser.RemoveMenusSB(hMenu);
				Win32.DestroyMenu(hMenu);
				hMenu = IntPtr.Zero;
			}

			if (uState == Win32.SVUIA_DEACTIVATE)
			{
				return;
			}

			hMenu = Win32.CreateMenu();
			OLEMENUGROUPWIDTHS widths = new OLEMENUGROUPWIDTHS();
			shellBrowser.InsertMenusSB(hMenu, ref widths);

			QCMINFO qcm = new QCMINFO();
			qcm.hmenu = hMenu;
			qcm.indexMenu = 0;
			qcm.idCmdFirst = (uint)FIRST_CMD_ID;
			qcm.idCmdLast = Win32.FCIDM_SHVIEWLAST;
			nseFolder.OnSFVMMergeMenu(&qcm);

			shellBrowser.SetMenuSB(hMenu, IntPtr.Zero, nseShellView.IsDisposed ? IntPtr.Zero : nseShellView.Handle);
		}

		/// <summary>
		/// Adds the folder's toolbar buttons to the browser toolbar with command ids from
		/// FIRST_CMD_ID on; flags are the FCT_* merge flags.
		/// </summary>
		internal void MergeToolbar(int flags)
		{
			if (shellBrowser == null || nseFolder.viewData == null)
			{
				return;
			}

			int count = nseFolder.GetToolbarButtonCount();
			if (count == 0)
			{
				return;
			}

			nseFolder.viewData.firstCmdID = FIRST_CMD_ID;
			int size = 16 + 2 * IntPtr.Size;
			IntPtr buttons = Marshal.AllocCoTaskMem(count * size);
			try
			{
				nseFolder.WriteToolbarButtons(buttons, FIRST_CMD_ID, count);
				shellBrowser.SetToolbarItems(buttons, (uint)count, (uint)flags);
			}
			finally
			{
				Marshal.FreeCoTaskMem(buttons);
			}

			nseFolder.StartToolbarTimer();
		}

		unsafe int IFolderView.GetFolder(ref Guid riid, IntPtr* ppv)
		{
			*ppv = IntPtr.Zero;
			return Win32.QueryAndRelease(Marshal.GetIUnknownForObject(nseFolder), ref riid, ppv);
		}
	}
}
