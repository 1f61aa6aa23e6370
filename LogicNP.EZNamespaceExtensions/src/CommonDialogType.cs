namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// The kind of window hosting the view. Unknown (0) is the state before the host is known.
	/// </summary>
	public enum CommonDialogType
	{
		Unknown = 0,
		NotACommonDialog = 1,
		OpenDialog = 2,
		OPENDIALOG = OpenDialog,
		SaveDialog = 3,
		UnknownCommonDialog = 4,
	}

	/// <summary>
	/// State changes reported to a common dialog browser (the CDBOSC_* values).
	/// </summary>
	public enum CommonDialogNotificationState
	{
		SetFocus = 0,
		KillFocus = 1,
		SelectionChange = 2,
		Rename = 3,
		StateChange = 4,
	}
}
