/*
 * Wraps one pointer to a theme string passed by a view message.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct SFVM_WEBVIEW_THEME_DATA
	{
		internal IntPtr pszTheme;
	}
}
