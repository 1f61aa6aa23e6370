using System;
using System.Collections;
using System.Runtime.InteropServices;
using log4net;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// IEnumIDList over a folder's children. Each child is handed out as a freshly serialized
	/// child pidl, which the shell frees.
	/// </summary>
	internal class EnumIdListImpl : IEnumIDList
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(EnumIdListImpl));

		private readonly NSEFolder folder;
		private readonly ArrayList children;
		private int position;

		internal EnumIdListImpl(NSEFolder folder, IEnumerable children)
		{
			this.folder = folder;
			this.children = new ArrayList();
			foreach(object o in children)
			{
				NSEItem item = o as NSEItem;
				if(item != null)
				{
					this.children.Add(item);
				}
			}
		}

		private EnumIdListImpl(EnumIdListImpl other)
		{
			folder = other.folder;
			children = other.children;
			position = other.position;
		}

		/// <summary>
		/// Returns S_OK when celt pidls were written and S_FALSE when the children ran out first.
		/// A child whose serialization fails is skipped.
		/// </summary>
		public unsafe int Next(uint celt, IntPtr* rgelt, IntPtr pceltFetched)
		{
			uint fetched = 0;
			try
			{
				while(fetched < celt && position < children.Count)
				{
					NSEItem child = (NSEItem)children[position++];
					child.parentFolder = folder;
					IntPtr pidl = child.SerializeInt();
					if(pidl == IntPtr.Zero)
					{
						continue;
					}
					rgelt[fetched++] = pidl;
				}
			}
			catch(Exception e)
			{
				Log.Warn(e);
			}

			if(pceltFetched != IntPtr.Zero)
			{
				Marshal.WriteInt32(pceltFetched, (int)fetched);
			}
			return fetched == celt ? Win32.S_OK : Win32.S_FALSE;
		}

		public void Skip(uint celt)
		{
			position = (int)Math.Min((long)children.Count, position + (long)celt);
		}

		public void Reset()
		{
			position = 0;
		}

		public void Clone(out IEnumIDList ppenum)
		{
			ppenum = new EnumIdListImpl(this);
		}
	}
}
