/*
 * Context menu request data. New command IDs must fall from idCmdFirst to idCmdLast.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	internal struct QCMINFO
	{
		internal IntPtr hmenu;
		internal uint indexMenu;
		internal uint idCmdFirst;
		internal uint idCmdLast;
		internal IntPtr pldMap;
	}
}
