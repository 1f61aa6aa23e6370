/*
 * Property sheet header. Fields named with Or each hold one pointer-sized value that can be read
 * either way.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct PROPSHEETHEADER
	{
		internal uint dwSize;
		internal uint dwFlags;
		internal IntPtr hwndParent;
		internal IntPtr hInstance;
		internal IntPtr hIconOrpszIcon;
		internal IntPtr pszCaption;
		/// <summary>
		/// nPages gives how many entries ppspOrphpage holds. dwSize must be set before the sheet is
		/// created.
		/// </summary>
		internal uint nPages;
		internal IntPtr nStartPageOrpStartPage;
		internal IntPtr ppspOrphpage;
		internal IntPtr pfnCallback;
		internal IntPtr hbmWatermarkOrpszbmWatermark;
		internal IntPtr hplWatermark;
		internal IntPtr hbmHeaderOrpszbmHeader;
	}
}
