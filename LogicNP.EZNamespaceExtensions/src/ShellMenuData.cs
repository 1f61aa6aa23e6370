/*
 * Tracks the items of one shell menu and the command ids assigned to them, so a command id or
 * submenu handle reported later can be mapped back to its ShellMenuItem.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	internal class ShellMenuData
	{
		public ShellMenuData()
		{
		}

		internal ShellMenuItem MenuItemFromCmdIDRelative(int cmdID)
		{
			// Relative ids are offsets from firstCmdID; with firstCmdID 100, relative id 3 looks
			// up absolute id 103.
			return MenuItemFromCmdIDAbsolute(cmdID+firstCmdID);
		}

		internal ShellMenuItem MenuItemFromCmdIDAbsolute(int cmdID)
		{
			// Linear search in insertion order; the first match wins, and null means no item has
			// that id.
			for (int i=0;i<menuItems.Count;i++) 
			{
				ShellMenuItem item = menuItems[i] as ShellMenuItem;
				if (item.id == cmdID) {
					return item;
				}
			}

			return null;
		}

		internal void AddMenuItem(ShellMenuItem item)
		{
			// Ids are handed out sequentially from currCmdID, each item getting one more than the
			// item added before it.
			item.id = currCmdID;
			currCmdID++;
			menuItems.Add(item);
		}

		internal ShellMenuItem MenuItemFromSubMenu(IntPtr hSubMenu)
		{
			foreach(ShellMenuItem item in menuItems)
			{
				MENUITEMINFO mii = new MENUITEMINFO();
				mii.cbSize = (UInt32)Marshal.SizeOf(mii);
				mii.fMask = Win32.MIIM_SUBMENU;
			
				// Looks the item up by command id, not by position, in its owner's menu and
				// compares the submenu handle that comes back.
				Win32.GetMenuItemInfo(item.owner.hMenu, (UInt32)item.id, 0, ref mii);
				if (mii.hSubMenu == hSubMenu) {
					return item;
				}
			}

			return null;
		}

        internal IntPtr hMenu;
        internal ArrayList menuItems = new ArrayList();
        internal Int32 firstCmdID = 0;
        internal Int32 currCmdID = 0;

    }
}
