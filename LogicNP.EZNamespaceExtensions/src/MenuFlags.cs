/*
 * Menu insertion flags that can be ORed. For example, MF_BYPOSITION | MF_POPUP gives 0x410.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	[Flags]
	internal enum MenuFlags
	{
		MF_BYPOSITION = 0x0400,
		MF_SEPARATOR = 0x0800,
		MF_OWNERDRAW = 0x0100,
		MF_POPUP = 0x0010,
	}
}
