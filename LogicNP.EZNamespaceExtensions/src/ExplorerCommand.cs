using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// A command shown on the Explorer command bar for the folder. Override OnInvoke to run it.
	/// </summary>
	public class ExplorerCommand : IExplorerCommand
	{
		private string title;
		private string toolTip;
		private string icon;
		private Guid canonicalName;
		internal NSEFolder folder;

		public ExplorerCommand(string title, string toolTip, Guid canonicalName)
		{
			this.title = title ?? string.Empty;
			this.toolTip = toolTip ?? string.Empty;
			this.canonicalName = canonicalName;
		}

		public string Title
		{
			get { return title; }
		}

		public string ToolTip
		{
			get { return toolTip; }
		}

		/// <summary>
		/// Icon resource as "file,index"; null for no icon.
		/// </summary>
		public string Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		public Guid CanonicalName
		{
			get { return canonicalName; }
		}

		public ExplorerCommandState State { get; set; }

		public ExplorerCommandFlags Flags { get; set; }

		/// <summary>
		/// The folder whose command bar shows this command.
		/// </summary>
		public NSEFolder Folder
		{
			get { return folder; }
		}

		public virtual void OnInvoke()
		{
		}

		private static unsafe int ReturnString(string s, IntPtr* pp)
		{
			*pp = IntPtr.Zero;
			if(s == null)
			{
				return Win32.E_NOTIMPL;
			}
			*pp = Marshal.StringToCoTaskMemUni(s);
			return Win32.S_OK;
		}

		unsafe int IExplorerCommand.GetTitle(IShellItemArray psiItemArray, IntPtr* ppszName)
		{
			return ReturnString(title, ppszName);
		}

		unsafe int IExplorerCommand.GetIcon(IShellItemArray psiItemArray, IntPtr* ppszIcon)
		{
			return ReturnString(icon, ppszIcon);
		}

		unsafe int IExplorerCommand.GetToolTip(IShellItemArray psiItemArray, IntPtr* ppszInfotip)
		{
			return ReturnString(toolTip, ppszInfotip);
		}

		unsafe int IExplorerCommand.GetCanonicalName(Guid* pguidCommandName)
		{
			*pguidCommandName = canonicalName;
			return Win32.S_OK;
		}

		unsafe int IExplorerCommand.GetState(IShellItemArray psiItemArray, int fOkToBeSlow, int* pCmdState)
		{
			*pCmdState = (int)State;
			return Win32.S_OK;
		}

		int IExplorerCommand.Invoke(IShellItemArray psiItemArray, IntPtr pbc)
		{
			OnInvoke();
			return Win32.S_OK;
		}

		unsafe int IExplorerCommand.GetFlags(int* pFlags)
		{
			*pFlags = (int)Flags;
			return Win32.S_OK;
		}

		unsafe int IExplorerCommand.EnumSubCommands(IntPtr* ppEnum)
		{
			*ppEnum = IntPtr.Zero;
			return Win32.E_NOTIMPL;
		}
	}
}
