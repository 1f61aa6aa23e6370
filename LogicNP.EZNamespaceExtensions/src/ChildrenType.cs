using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Which children the shell asks to enumerate (the SHCONTF_* values).
	/// </summary>
	[Flags]
	public enum ChildrenType
	{
		Folders = 0x0020,
		NonFolders = 0x0040,
		Hidden = 0x0080,
		NavigationEnum = 0x1000,
	}

	/// <summary>
	/// Older names for the ChildrenType values; they combine with ChildrenType directly.
	/// </summary>
	public static class NSEChildrenType
	{
		public const ChildrenType Folders = ChildrenType.Folders;
		public const ChildrenType FolderItems = ChildrenType.NonFolders;
	}
}
