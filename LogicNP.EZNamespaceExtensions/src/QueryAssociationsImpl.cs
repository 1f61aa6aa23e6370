using System;
using System.IO;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Associations of an item: the system's association object for the item's file extension
	/// ("Folder" for folders), so the shell finds the same verbs, icons and types as for a real
	/// file of that kind.
	/// </summary>
	internal class QueryAssociationsImpl : IQueryAssociations
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(QueryAssociationsImpl));
		private const int ASSOCF_INIT_DEFAULTTOSTAR = 0x00000004;
		private const int ASSOCF_INIT_DEFAULTTOFOLDER = 0x00000008;

		private readonly IQueryAssociations inner;

		internal QueryAssociationsImpl(NSEItem item, NSEFolder folder)
		{
			Guid iid = Win32.IID_IQueryAssociations;
			Win32.AssocCreate(Win32.CLSID_QueryAssociations, ref iid, out inner);
			if(inner != null)
			{
				string assoc = AssocName(item);
				inner.Init(assoc == "Folder" ? ASSOCF_INIT_DEFAULTTOFOLDER : ASSOCF_INIT_DEFAULTTOSTAR,
					assoc, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// "Folder" for folders, else the extension of the item's display name, else "*".
		/// </summary>
		internal static string AssocName(NSEItem item)
		{
			if(item is NSEFolder)
			{
				return "Folder";
			}
			string ext = Path.GetExtension(item.GetDisplayName() ?? string.Empty);
			return string.IsNullOrEmpty(ext) ? "*" : ext;
		}

		public int Init(int flags, string pszAssoc, IntPtr hkProgid, IntPtr hwnd)
		{
			return inner == null ? Win32.E_FAIL : inner.Init(flags, pszAssoc, hkProgid, hwnd);
		}

		public int GetString(int flags, int str, string pszExtra, IntPtr pszOut, ref int pcchOut)
		{
			return inner == null ? Win32.E_FAIL : inner.GetString(flags, str, pszExtra, pszOut, ref pcchOut);
		}

		public int GetKey(int flags, int key, string pszExtra, out IntPtr phkeyOut)
		{
			phkeyOut = IntPtr.Zero;
			return inner == null ? Win32.E_FAIL : inner.GetKey(flags, key, pszExtra, out phkeyOut);
		}

		public int GetData(int flags, int data, string pszExtra, IntPtr pvOut, ref int pcbOut)
		{
			return inner == null ? Win32.E_FAIL : inner.GetData(flags, data, pszExtra, pvOut, ref pcbOut);
		}

		public int GetEnum(int flags, int assocenum, string pszExtra, ref Guid riid, out IntPtr ppvOut)
		{
			ppvOut = IntPtr.Zero;
			return inner == null ? Win32.E_FAIL : inner.GetEnum(flags, assocenum, pszExtra, ref riid, out ppvOut);
		}
	}
}
