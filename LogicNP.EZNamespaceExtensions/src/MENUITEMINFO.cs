/*
 * Menu item record in native field order. cbSize must be set to the struct size, and fMask selects
 * which of the other fields are read or written.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct MENUITEMINFO
	{
		internal uint cbSize;
		internal uint fMask;
		internal uint fType;
		internal uint fState;
		internal uint wID;
		internal IntPtr hSubMenu;
		internal IntPtr hbmpChecked;
		internal IntPtr hbmpUnchecked;
		internal IntPtr dwItemData;
		internal string dwTypeData;
		internal uint cch;
		internal IntPtr hbmpItem;
	}
}
