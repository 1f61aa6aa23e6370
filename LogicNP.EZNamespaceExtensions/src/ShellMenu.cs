using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// A native menu (context menu, frame menu or one of their submenus) that items are appended
	/// to. Every item gets the next command id from the id range the host gave; submenus share
	/// that range with their root menu, so any item can be found from a command id.
	/// </summary>
	public class ShellMenu
	{
		internal ShellMenuData menuData;
		internal IntPtr hMenu;

		/// <summary>
		/// A root menu over hMenu whose first command id is firstCmdID.
		/// </summary>
		internal ShellMenu(IntPtr hMenu, int firstCmdID)
		{
			this.hMenu = hMenu;
			menuData = new ShellMenuData();
			menuData.hMenu = hMenu;
			menuData.firstCmdID = firstCmdID;
			menuData.currCmdID = firstCmdID;
		}

		/// <summary>
		/// A submenu over hMenu that takes its ids from the root menu's data.
		/// </summary>
		internal ShellMenu(ShellMenuData menuData, IntPtr hMenu)
		{
			this.hMenu = hMenu;
			this.menuData = menuData;
		}

		/// <summary>
		/// Adds an item whose verb is its text and that has no help text.
		/// </summary>
		public ShellMenuItem AddItem(string text)
		{
			return AddItem(text, text, string.Empty);
		}

		/// <summary>
		/// Appends an item to the menu. The verb is what ExecuteMenuItem is called with, and the
		/// help string is shown in the status bar.
		/// </summary>
		public ShellMenuItem AddItem(string text, string verb, string helpString)
		{
			ShellMenuItem item = new ShellMenuItem(this, text, verb, helpString, 0);
			menuData.AddMenuItem(item);
			if (hMenu != IntPtr.Zero)
			{
				Win32.InsertMenu(hMenu, -1, MenuFlags.MF_BYPOSITION, item.id, text ?? string.Empty);
			}
			return item;
		}

		/// <summary>
		/// The number of command ids handed out so far, submenu items included.
		/// </summary>
		public int ItemCount
		{
			get { return menuData.currCmdID - menuData.firstCmdID; }
		}
	}
}
