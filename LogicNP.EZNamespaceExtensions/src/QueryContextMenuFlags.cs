/*
 * Context menu query flags.
 */
using System;

namespace LogicNP.EZNamespaceExtensions
{
	[Flags]
	public enum QueryContextMenuFlags
	{
		Normal = 0x00000000,
		DefaultOnly = 0x00000001,
		VerbsOnly = 0x00000002,
		Explore = 0x00000004,
		NoVerbs = 0x00000008,
		CanRename = 0x00000010,
		NoDefault = 0x00000020,
		IncludeStatic = 0x00000040,
		ForFileMenu = 0x00010000,
		/// <summary>
		/// unchecked is needed because 0xFFFF0000 exceeds int.MaxValue. This mask also covers
		/// ForFileMenu's bit.
		/// </summary>
		Reserved = unchecked((int)0xFFFF0000),
	}
}
