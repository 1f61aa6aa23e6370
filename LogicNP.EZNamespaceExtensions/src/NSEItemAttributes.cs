using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Item attributes as the shell asks for them (the SFGAO_* values). The alternative spellings
	/// stand for the same bits.
	/// </summary>
	[Flags]
	public enum NSEItemAttributes : uint
	{
		None = 0,
		CanCopy = 0x00000001,
		CanMove = 0x00000002,
		CanLink = 0x00000004,
		Storage = 0x00000008,
		CanRename = 0x00000010,
		CanDelete = 0x00000020,
		HasPropSheet = 0x00000040,
		DropTarget = 0x00000100,
		Ghosted = 0x00008000,
		Stream = 0x00400000,
		Browsable = 0x08000000,
		FileSysAncestor = 0x10000000,
		FileSystemAncestor = FileSysAncestor,
		Folder = 0x20000000,
		FileSystem = 0x40000000,
		Filesystem = FileSystem,
		HasSubFolder = 0x80000000,
		HasSubfolder = HasSubFolder,
	}
}
