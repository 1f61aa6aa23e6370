/*
 * Header that begins every notification record. Field order and pointer sizes must match native
 * memory.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct NMHDR
	{
		internal IntPtr hwndFrom;
		internal IntPtr idFrom;
		internal uint code;
	}

}
