/*
 * Menu information record laid out in field order. cbSize must hold the struct size before use.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct MENUINFO
	{
		internal uint cbSize;
		internal uint fMask;
		internal uint dwStyle;
		internal uint cyMax;
		internal IntPtr hbrBack;
		internal uint dwContextHelpID;
		internal IntPtr dwMenuData;
	}
}
