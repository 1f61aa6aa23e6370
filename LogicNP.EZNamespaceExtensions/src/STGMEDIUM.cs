/*
 * Storage medium record. tymed tells which kind of handle unionmember holds.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct STGMEDIUM
	{
		internal int tymed;
		internal IntPtr unionmember;
		internal IntPtr pUnkForRelease;
	}
}
