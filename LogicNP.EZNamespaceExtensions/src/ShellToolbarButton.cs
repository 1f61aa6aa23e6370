using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// A button the folder adds to the view's toolbar. Pressing it raises OnExecuteFrameCommand
	/// with the button's index.
	/// </summary>
	public class ShellToolbarButton
	{
		private string text;
		private int imageIndex = Win32.I_IMAGENONE;
		private bool enabled = true;
		private bool isChecked;
		private IntPtr nativeText = IntPtr.Zero;

		internal int commandId = -1;
		internal int index = -1;
		internal NSEFolder folder;

		public ShellToolbarButton(string text)
		{
			this.text = text ?? string.Empty;
		}

		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Index of the button's image in the toolbar's image list; none by default.
		/// </summary>
		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				if(folder != null)
				{
					folder.EnableToolbarButton(index, value);
				}
			}
		}

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				if(folder != null)
				{
					folder.CheckToolbarButton(index, value);
				}
			}
		}

		/// <summary>
		/// The command id the toolbar knows the button by; -1 until the view has assigned it.
		/// </summary>
		public int CommandId
		{
			get { return commandId; }
		}

		internal int NativeState
		{
			get { return (enabled ? Win32.TBSTATE_ENABLED : 0) | (isChecked ? Win32.TBSTATE_CHECKED : 0); }
		}

		/// <summary>
		/// The text as a native string that lives as long as the button.
		/// </summary>
		internal IntPtr GetNativeText()
		{
			if(nativeText == IntPtr.Zero)
			{
				nativeText = Marshal.StringToCoTaskMemUni(text);
			}
			return nativeText;
		}

		~ShellToolbarButton()
		{
			if(nativeText != IntPtr.Zero)
			{
				Marshal.FreeCoTaskMem(nativeText);
			}
		}
	}
}
