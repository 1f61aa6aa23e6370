/*
 * Selection commands for items in a view, whose values can be combined. For example, Select |
 * EnsureVisible gives 9.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum ItemSelectionCommand
	{
		Select = 0x00000001,
		Deselect = 0x00000000,
		EnsureVisible = 0x00000008,
		/// <summary>
		/// Rename is 3 and so includes the Select bit. Its two aliases share that value.
		/// </summary>
		Rename = 0x00000003,
		RenameControl = Rename,
		Edit = Rename
	}

}
