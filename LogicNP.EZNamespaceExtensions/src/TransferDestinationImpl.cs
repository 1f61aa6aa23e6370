namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// The folder's ITransferDestination. It creates no items itself: every call answers
	/// E_NOTIMPL, so the copy engine falls back to the folder's drop target.
	/// </summary>
	internal class TransferDestinationImpl : ITransferDestination
	{
		internal TransferDestinationImpl()
		{
		}

		public int Advise(System.IntPtr psink, System.IntPtr pdwCookie)
		{
			return Win32.E_NOTIMPL;
		}

		public int Unadvise(uint dwCookie)
		{
			return Win32.E_NOTIMPL;
		}

		public int CreateItem(System.IntPtr pszName, uint dwAttributes, ulong ullSize, uint dwFlags,
			ref System.Guid riidItem, System.IntPtr ppvItem, ref System.Guid riidResources, System.IntPtr ppvResources)
		{
			return Win32.E_NOTIMPL;
		}
	}
}
