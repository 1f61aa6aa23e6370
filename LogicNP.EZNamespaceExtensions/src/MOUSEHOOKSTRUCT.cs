/*
 * Mouse hook data in native field order. The point comes first, then the window and hit-test code.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct MOUSEHOOKSTRUCT
	{
		internal POINTL pt;
		internal IntPtr hwnd;
		internal uint wHitTestCode;
		internal IntPtr dwExtraInfo;
	}
}
