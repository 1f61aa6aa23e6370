using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LogicNP.EZNamespaceExtensions.PropertySystem;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Name parsing, GetDetailsEx, toolbar buttons, cut and selection for NSEFolder.
	/// </summary>
	public partial class NSEFolder
	{
		private const int ERROR_FILE_NOT_FOUND_HR = unchecked((int)0x80070002);
		private const int SFVM_GETSELECTEDOBJECTS = 9;
		private const uint EPS_DONTCARE = 0;
		private const uint EPS_DEFAULT_ON = 1;
		/// <summary>
		/// Bind context key the shell sets when a name is parsed for an item that need not exist,
		/// as for a rename target or a file name typed in a save dialog.
		/// </summary>
		private const string STR_FILE_SYS_BIND_DATA = "File System Bind Data";

		/// <summary>
		/// Resolves a display name, which may hold several levels separated by backslashes, to a
		/// pidl relative to this folder.
		/// </summary>
		private int ParseDisplayNameImpl(
			IntPtr hwnd,
			IntPtr pbc,
			IntPtr pszwDisplayName,
			IntPtr pchEaten,
			IntPtr ppidl,
			IntPtr attrs)
		{
			if(ppidl != IntPtr.Zero)
			{
				Marshal.WriteIntPtr(ppidl, IntPtr.Zero);
			}
			if(pszwDisplayName == IntPtr.Zero || ppidl == IntPtr.Zero)
			{
				return Win32.E_INVALIDARG;
			}

			try
			{
				string name = Marshal.PtrToStringUni(pszwDisplayName);
				NSEItem child = GetChildFromDisplayNameEx(
					new GetChildFromDisplayNameEventArgs(hwnd, name, HasFileSysBindData(pbc)));
				if(child == null || child == this)
				{
					return ERROR_FILE_NOT_FOUND_HR;
				}

				IntPtr pidl = child.GetLPIFQ(this);
				if(pidl == IntPtr.Zero)
				{
					return Win32.E_FAIL;
				}
				Marshal.WriteIntPtr(ppidl, pidl);

				if(pchEaten != IntPtr.Zero)
				{
					Marshal.WriteInt32(pchEaten, name.Length);
				}
				if(attrs != IntPtr.Zero)
				{
					int requested = Marshal.ReadInt32(attrs);
					Marshal.WriteInt32(attrs, requested & (int)child.GetAttributes((NSEItemAttributes)requested));
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
				return Win32.E_FAIL;
			}

			return Win32.S_OK;
		}

		private static bool HasFileSysBindData(IntPtr pbc)
		{
			if(pbc == IntPtr.Zero)
			{
				return false;
			}

			IBindCtx bindCtx = Marshal.GetObjectForIUnknown(pbc) as IBindCtx;
			if(bindCtx == null)
			{
				return false;
			}

			IntPtr key = Marshal.StringToCoTaskMemUni(STR_FILE_SYS_BIND_DATA);
			IntPtr slot = Marshal.AllocCoTaskMem(IntPtr.Size);
			try
			{
				Marshal.WriteIntPtr(slot, IntPtr.Zero);
				if(bindCtx.GetObjectParam(key, slot) != Win32.S_OK)
				{
					return false;
				}
				IntPtr unk = Marshal.ReadIntPtr(slot);
				if(unk == IntPtr.Zero)
				{
					return false;
				}
				Marshal.Release(unk);
				return true;
			}
			finally
			{
				Marshal.FreeCoTaskMem(key);
				Marshal.FreeCoTaskMem(slot);
			}
		}

		/// <summary>
		/// Answers the property lists of the web view and the tile, preview and content views
		/// from the item's column indices, and any column from the item's column value.
		/// </summary>
		private unsafe int GetDetailsExImpl(
			IntPtr pidl,
			IntPtr pscidp,
			IntPtr pvp)
		{
			int hr = Win32.S_OK;
			try
			{
				if(pscidp == IntPtr.Zero || pvp == IntPtr.Zero)
				{
					return Win32.E_INVALIDARG;
				}

				ColumnId * pCid = (ColumnId *)(void*)pscidp;
				VARIANT * pv = (VARIANT *)(void*)pvp;

				NSEItem child = ChildFromPIDL(pidl);
				if(child == null)
				{
					return Win32.E_FAIL;
				}

				string propList = null;
				if(pCid->guid == Win32.PSGUID_WEBVIEW && pCid->pid == Win32.PID_DISPLAY_PROPERTIES)
				{
					propList = GetXPTaskPaneColumnsString(child);
				}
				else if(pCid->guid == Win32.FMTID_PropList)
				{
					if(pCid->pid == Win32.PID_PropList_TileInfo)
					{
						propList = GetTileViewString(child);
					}
					else if(pCid->pid == Win32.PID_PropList_PreviewDetails)
					{
						propList = GetPreviewDetailsString(child);
					}
					else if(pCid->pid == Win32.PID_PropList_ContentViewModeForBrowse)
					{
						propList = GetContentViewString(child);
					}
				}

				VARIANT var = new VARIANT();
				var.vt = PropertyType.VT_EMPTY;
				if(propList != null)
				{
					var.SetValue(propList);
				}
				else
				{
					ColumnId cid = *pCid;
					ShellColumn col = ColumnFromColumnId(ref cid);
					if(col == null || !child.GetColumnValueEx(ref var, col))
					{
						return Win32.E_FAIL;
					}
				}
				*pv = var;
			}
			catch(Exception e)
			{
				Log.Warn(e);
				hr = Win32.E_FAIL;
			}

			return hr;
		}

		/// <summary>
		/// The children named by an array of cidl child pidls. Pidls that do not resolve are left
		/// out.
		/// </summary>
		internal unsafe NSEItem[] ChildrenFromPIDL(
			int cidl,
			IntPtr apidl)
		{
			List<NSEItem> items = new List<NSEItem>(Math.Max(cidl, 0));
			if(apidl == IntPtr.Zero)
			{
				return items.ToArray();
			}

			IntPtr * pidls = (IntPtr *)(void*)apidl;
			for(int i = 0; i < cidl; i++)
			{
				NSEItem child = ChildFromPIDL(pidls[i]);
				if(child != null)
				{
					items.Add(child);
				}
			}
			return items.ToArray();
		}

		/// <summary>
		/// SFVM_GETBUTTONS: fills the TBBUTTON array at lParam. The low word of wParam is the first
		/// command id and the high word the number of buttons asked for. The command ids are
		/// assigned once the view is up, on the toolbar timer.
		/// </summary>
		internal void OnSFVMGetButtons(
			IntPtr lParam,
			IntPtr wParam)
		{
			if(viewData == null || lParam == IntPtr.Zero)
			{
				return;
			}

			ShellToolbarButton[] buttons = GetToolbarButtonsInt();
			int firstCmd = Win32.LOWORD(wParam) & 0xFFFF;
			int count = Math.Min(buttons.Length, Win32.HIWORD(wParam) & 0xFFFF);
			viewData.firstCmdID = firstCmd;

			WriteToolbarButtons(lParam, firstCmd, count);
			StartToolbarTimer();
		}

		/// <summary>
		/// Writes count TBBUTTONs for the first toolbar buttons at p, with command ids from
		/// firstCmd on.
		/// </summary>
		internal void WriteToolbarButtons(IntPtr p, int firstCmd, int count)
		{
			ShellToolbarButton[] buttons = GetToolbarButtonsInt();
			// TBBUTTON: iBitmap, idCommand, fsState, fsStyle, padding to pointer size, dwData,
			// iString.
			int dataOffset = IntPtr.Size == 8 ? 16 : 12;
			int size = dataOffset + 2 * IntPtr.Size;
			for(int i = 0; i < count && i < buttons.Length; i++)
			{
				ShellToolbarButton b = buttons[i];
				IntPtr q = Win32.AdvancePtr(p, i * size);
				Win32.FillMemory(q, size, 0);
				Marshal.WriteInt32(q, 0, b.ImageIndex);
				Marshal.WriteInt32(q, 4, firstCmd + i);
				Marshal.WriteByte(q, 8, (byte)b.NativeState);
				Marshal.WriteByte(q, 9, (byte)(Win32.TBSTYLE_BUTTON | Win32.BTNS_SHOWTEXT | Win32.TBSTYLE_AUTOSIZE));
				Marshal.WriteIntPtr(q, dataOffset + IntPtr.Size, b.GetNativeText());
			}
		}

		/// <summary>
		/// Starts the one-shot timer that assigns the buttons' command ids once the view has
		/// finished creating its toolbar.
		/// </summary>
		internal void StartToolbarTimer()
		{
			if(viewData == null || viewData.t != null)
			{
				return;
			}
			viewData.t = new Timer();
			viewData.t.Interval = 100;
			viewData.t.Tick += new EventHandler(OnElapsed);
			viewData.t.Start();
		}

		/// <summary>
		/// Gives each toolbar button the command id the toolbar knows it by (first id plus its
		/// index) and applies its enabled and checked state.
		/// </summary>
		internal void SetToolbarButtonCmdIds()
		{
			ShellToolbarButton[] buttons = GetToolbarButtonsInt();
			for(int i = 0; i < buttons.Length; i++)
			{
				buttons[i].commandId = viewData.firstCmdID + i;
				buttons[i].folder = this;
				buttons[i].index = i;
				EnableToolbarButton(i, buttons[i].Enabled);
				if(buttons[i].Checked)
				{
					CheckToolbarButton(i, true);
				}
			}
		}

		/// <summary>
		/// Puts the children on the clipboard with Move as the preferred effect; the paste target
		/// then reports whether the source is to be deleted.
		/// </summary>
		public virtual void OnCut(ExecuteMenuitemsEventArgs e)
		{
			PutOnClipboard(e, DragDropEffects.Move);
		}

		unsafe int IExplorerPaneVisibility.GetPaneState(
			ref Guid ep,
			uint * peps)
		{
			// The ribbon is shown by default; every other pane is left to the browser.
			*peps = ep == Win32.EP_Ribbon ? EPS_DEFAULT_ON : EPS_DONTCARE;
			return Win32.S_OK;
		}

		/// <summary>
		/// The children selected in this folder's default view. Empty when there is no view.
		/// </summary>
		public unsafe IEnumerable<NSEItem> GetSelectedItems()
		{
			List<NSEItem> items = new List<NSEItem>();
			IntPtr hwndCabinet = GetCabinetWindow();
			if(hwndCabinet == IntPtr.Zero)
			{
				return items;
			}

			IntPtr * pidls = null;
			int count = unchecked((int)(long)Win32.SHShellFolderView_Message(
				hwndCabinet,
				SFVM_GETSELECTEDOBJECTS,
				&pidls));
			if(pidls == null)
			{
				return items;
			}

			for(int i = 0; i < count; i++)
			{
				NSEItem child = ChildFromPIDL(pidls[i]);
				if(child != null)
				{
					items.Add(child);
				}
			}
			return items;
		}
	}
}
