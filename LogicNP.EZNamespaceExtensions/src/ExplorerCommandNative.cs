/*
 * Enums for Explorer command state bits and display flags.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum ExplorerCommandState
	{
		Enabled = 0,
		Disabled = 0x1,
		Hidden = 0x2,
		CheckBox = 0x4,
		Checked = 0x8,
	}

	public enum ExplorerCommandFlags
	{
		HasSplitButton = 0x2,
		HideLabel = 0x4,
	}

}
