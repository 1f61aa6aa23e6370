using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Passes the kind of children wanted to GetChildren.
	/// </summary>
	public class GetChildrenEventArgs : EventArgs
	{
		private ChildrenType childrenType;
		private IntPtr hWnd;

		internal GetChildrenEventArgs(ChildrenType childrenType, IntPtr hWnd)
		{
			this.childrenType = childrenType;
			this.hWnd = hWnd;
		}

		public ChildrenType ChildrenType
		{
			get { return childrenType; }
		}

		/// <summary>
		/// Window to own any UI shown while enumerating; may be zero.
		/// </summary>
		public IntPtr HWnd
		{
			get { return hWnd; }
		}
	}

	/// <summary>
	/// Passes a display name to be resolved to a child.
	/// </summary>
	public class GetChildFromDisplayNameEventArgs : EventArgs
	{
		internal IntPtr hWnd;
		internal string displayName;
		internal bool assumeChildExists;

		internal GetChildFromDisplayNameEventArgs(IntPtr hWnd, string displayName, bool assumeChildExists)
		{
			this.hWnd = hWnd;
			this.displayName = displayName;
			this.assumeChildExists = assumeChildExists;
		}

		public IntPtr HWnd
		{
			get { return hWnd; }
		}

		public string DisplayName
		{
			get { return displayName; }
		}

		/// <summary>
		/// True when the caller binds to the name directly (as a rename does) without needing the
		/// child to exist.
		/// </summary>
		public bool AssumeChildExists
		{
			get { return assumeChildExists; }
		}
	}

	/// <summary>
	/// Passes the new name of an item being renamed.
	/// </summary>
	public class ChangeNameEventArgs : EventArgs
	{
		private IntPtr hWnd;
		private string newName;

		internal ChangeNameEventArgs(IntPtr hWnd, string newName)
		{
			this.hWnd = hWnd;
			this.newName = newName;
		}

		public IntPtr HWnd
		{
			get { return hWnd; }
		}

		public string NewName
		{
			get { return newName; }
		}
	}

	/// <summary>
	/// Carries the data object that is handed to the shell for the given children. The data object
	/// is created with the arguments, so handlers only add data to it.
	/// </summary>
	public class GetDataObjectEventArgs : EventArgs
	{
		internal NSEDataObject dataObject;
		internal NSEItem[] children;
		private NSEFolder parent;

		internal GetDataObjectEventArgs(NSEFolder parent, NSEItem[] children)
		{
			this.parent = parent;
			this.children = children ?? new NSEItem[0];
			this.dataObject = new NSEDataObject();
			this.dataObject.parent = parent;
			this.dataObject.children = this.children;
		}

		public NSEFolder ParentFolder
		{
			get { return parent; }
		}

		public NSEItem[] Children
		{
			get { return children; }
		}

		public NSEDataObject DataObject
		{
			get { return dataObject; }
		}
	}

	/// <summary>
	/// Passes the file name typed in a common dialog whose OK button was pressed.
	/// </summary>
	public class CommonDialogOKButtonClickedEventArgs : EventArgs
	{
		private string fileName;

		internal CommonDialogOKButtonClickedEventArgs(string fileName)
		{
			this.fileName = fileName;
		}

		public string FileName
		{
			get { return fileName; }
		}
	}
}
