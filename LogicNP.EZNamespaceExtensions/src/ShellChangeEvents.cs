using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Change events passed to SHChangeNotify (the SHCNE_* values).
	/// </summary>
	[Flags]
	public enum ShellChangeEvents
	{
		RenameItem = 0x00000001,
		CreateItem = 0x00000002,
		ArtifactDeleted = 0x00000004,
		CreateFolder = 0x00000008,
		RMDir = 0x00000010,
		UpdateDir = 0x00001000,
		UpdateItem = 0x00002000,
		RenameFolder = 0x00020000,
		AssocChanged = 0x08000000,
	}

	/// <summary>
	/// How SHChangeNotify reads its items and whether it waits (the SHCNF_* values). IdList and
	/// Idlist are the same value.
	/// </summary>
	[Flags]
	public enum ShellChangeFlags
	{
		IdList = 0x0000,
		Idlist = IdList,
		Flush = 0x1000,
		FlushNoWait = 0x3000,
	}
}
