using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// One item of a ShellMenu. Setting a property updates the native menu item at once.
	/// </summary>
	public class ShellMenuItem
	{
		internal int id;
		internal ShellMenu owner;
		internal string text;
		internal string verb;
		internal string helpstring;
		private bool defaultItem;
		private bool separator;
		private bool enabled = true;
		private ShellMenu subMenu;
		private IntPtr hBitmap = IntPtr.Zero;

		/// <summary>
		/// An item of owner (null for an item that is not in a menu, such as a verb invoked by
		/// name) with the given command id.
		/// </summary>
		internal ShellMenuItem(ShellMenu owner, string text, string verb, string helpstring, int id)
		{
			this.owner = owner;
			this.text = text ?? string.Empty;
			this.verb = verb ?? string.Empty;
			this.helpstring = helpstring ?? string.Empty;
			this.id = id;
		}

		public string Text
		{
			get { return text; }
		}

		public string Verb
		{
			get { return verb; }
		}

		public string HelpString
		{
			get { return helpstring; }
		}

		/// <summary>
		/// The absolute command id; -1 for an item invoked by verb.
		/// </summary>
		public int CommandId
		{
			get { return id; }
		}

		public ShellMenu Menu
		{
			get { return owner; }
		}

		/// <summary>
		/// Shows the item in bold as the default command.
		/// </summary>
		public bool DefaultItem
		{
			get { return defaultItem; }
			set
			{
				defaultItem = value;
				UpdateState();
			}
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				UpdateState();
			}
		}

		/// <summary>
		/// Turns the item into a separator line.
		/// </summary>
		public bool Separator
		{
			get { return separator; }
			set
			{
				separator = value;
				if (IsNative)
				{
					MENUITEMINFO mii = NewInfo(Win32.MIIM_FTYPE);
					mii.fType = (uint)(separator ? Win32.MFT_SEPARATOR : Win32.MFT_STRING);
					Win32.SetMenuItemInfo(owner.hMenu, (uint)id, 0, ref mii);
				}
			}
		}

		/// <summary>
		/// Setting true gives the item a submenu (created empty) that SubMenu adds to. Setting false
		/// removes it.
		/// </summary>
		public bool HasSubMenu
		{
			get { return subMenu != null; }
			set
			{
				if (value == HasSubMenu)
				{
					return;
				}
				IntPtr hSub = IntPtr.Zero;
				if (value)
				{
					hSub = IsNative ? Win32.CreatePopupMenu() : IntPtr.Zero;
					subMenu = new ShellMenu(owner.menuData, hSub);
				}
				else
				{
					subMenu = null;
				}
				if (IsNative)
				{
					MENUITEMINFO mii = NewInfo(Win32.MIIM_SUBMENU);
					mii.hSubMenu = hSub;
					Win32.SetMenuItemInfo(owner.hMenu, (uint)id, 0, ref mii);
				}
			}
		}

		/// <summary>
		/// The submenu; null unless HasSubMenu is true.
		/// </summary>
		public ShellMenu SubMenu
		{
			get { return subMenu; }
		}

		/// <summary>
		/// Shows bitmap beside the item's text. The menu keeps its own copy of the bitmap.
		/// </summary>
		public void SetBitmap(Bitmap bitmap)
		{
			if (bitmap == null || !IsNative)
			{
				return;
			}
			hBitmap = bitmap.GetHbitmap(Color.FromArgb(0, 0, 0, 0));
			MENUITEMINFO mii = NewInfo(Win32.MIIM_BITMAP);
			mii.hbmpItem = hBitmap;
			Win32.SetMenuItemInfo(owner.hMenu, (uint)id, 0, ref mii);
		}

		private bool IsNative
		{
			get { return owner != null && owner.hMenu != IntPtr.Zero; }
		}

		private void UpdateState()
		{
			if (!IsNative)
			{
				return;
			}
			MENUITEMINFO mii = NewInfo(Win32.MIIM_STATE);
			mii.fState = (uint)((defaultItem ? Win32.MFS_DEFAULT : 0) | (enabled ? 0 : Win32.MFS_DISABLED));
			Win32.SetMenuItemInfo(owner.hMenu, (uint)id, 0, ref mii);
		}

		private static MENUITEMINFO NewInfo(int mask)
		{
			MENUITEMINFO mii = new MENUITEMINFO();
			mii.cbSize = (uint)Marshal.SizeOf(typeof(MENUITEMINFO));
			mii.fMask = (uint)mask;
			return mii;
		}
	}
}
