namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Messages the default shell view sends to IShellFolderViewCB (the SFVM_* values).
	/// </summary>
	internal enum ShellFolderViewMessage
	{
		MergeMenu = 1,
		InvokeCommand = 2,
		GetHelpText = 3,
		GetButtonInfo = 5,
		GetButtons = 6,
		InitMenuPopup = 7,
		SelectionChanged = 8,
		DrawItem = 9,
		MeasureItem = 10,
		ViewRelease = 12,
		FsNotify = 14,
		WindowCreated = 15,
		WindowClosing = 16,
		DefViewMode = 27,
		UpdateStatusBar = 31,
		BackgroundEnum = 32,
		DidDragDrop = 36,
		SetIsfv = 39,
		BackgroundEnumDone = 48,
		GetNotify = 49,
		GetZone = 58,
		GetWebViewTheme = 86,
	}
}
