/*
 * Window message record. The point is split into pt_x and pt_y, which keeps the same layout as a
 * POINT.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct MSG
	{
		internal IntPtr hwnd;
		internal int message;
		internal IntPtr wParam;
		internal IntPtr lParam;
		internal int time;
		internal int pt_x;
		internal int pt_y;
	}
}
