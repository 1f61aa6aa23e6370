using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// View mode of the folder view (the FOLDERVIEWMODE values). Default (0) leaves the choice to
	/// the shell.
	/// </summary>
	public enum ViewStyle
	{
		Default = 0,
		Icon = 1,
		SmallIcon = 2,
		List = 3,
		Details = 4,
		Thumbnail = 5,
		Tile = 6,
		Thumbstrip = 7,
		Content = 8,
	}

	/// <summary>
	/// Browser frame windows (the FCW_* values).
	/// </summary>
	public enum ControlWindow
	{
		StatusBar = 1,
		Toolbar = 2,
		Tree = 3,
	}

	/// <summary>
	/// Items a custom view is asked for.
	/// </summary>
	public enum ShellViewItems
	{
		Selected = 0,
		All = 1,
	}

	/// <summary>
	/// Access to the view state stream (the STGM_ read/write values).
	/// </summary>
	public enum StreamAccessMode
	{
		Read = 0,
		Write = 1,
		ReadWrite = 2,
	}

	/// <summary>
	/// Show command passed with an invoked command (the SW_* values).
	/// </summary>
	public enum ShowWindowStyle
	{
		Hide = 0,
		ShowNormal = 1,
		ShowMinimized = 2,
		ShowMaximized = 3,
		ShowNoActivate = 4,
		Show = 5,
		Minimize = 6,
		ShowMinNoActive = 7,
		ShowNA = 8,
		Restore = 9,
		ShowDefault = 10,
	}

	/// <summary>
	/// Text slots of IFolderView2.SetText (the FVTEXTTYPE values).
	/// </summary>
	internal enum FVST
	{
		EmptyText = 0,
	}

	/// <summary>
	/// Control panel category a root folder is listed under. None writes no category.
	/// </summary>
	public enum ControlPanelCategory
	{
		None = 0,
	}
}
