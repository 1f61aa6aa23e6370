/*
 * Turns shell column ids into category GUIDs and builds the categorizer for each.
 * GetCategoryForSCID finds the column in the parent folder's column list and stores its Index in
 * the first byte of a GUID. CreateCategory reads that byte back and uses it as a position in the
 * same list. These two only line up when each column's Index equals its position in that list.
 */
using System;


using System.Runtime.InteropServices;


using LogicNP.EZNamespaceExtensions.PropertySystem;



namespace LogicNP.EZNamespaceExtensions

{
	// CategoryProvider implements ICategoryProvider for an NSEFolder.

	internal class CategoryProvider : LogicNP.EZNamespaceExtensions.ICategoryProvider

	{

		internal NSEFolder parent;

		internal CategoryProvider(NSEFolder parent)
		{
			this.parent = parent;
		}

		#region ICategoryProvider Members



		/// <summary>
		/// Accepts every column id, so the shell can offer any column for grouping.
		/// </summary>
		int ICategoryProvider.CanCategorizeOnSCID(ref ColumnId pscid)
		{

			return Win32.S_OK;

		}



		/// <summary>
		/// S_FALSE tells the caller there is no default category.
		/// </summary>
		int ICategoryProvider.GetDefaultCategory(IntPtr pguid, ref ColumnId pscid)
		{
			return Win32.S_FALSE;

		}



		/// <summary>
		/// Linear search that must match both the property id and the format id; returns null when
		/// no column matches.
		/// </summary>
		internal ShellColumn ColumnFromColumnId(ref ColumnId cid)

		{

			foreach (ShellColumn scol in parent.GetColumnsReal())

			{

				if (scol.pid == cid.pid && scol.fmtid == cid.guid)

				{

					return scol;

				}

			}



			return null;

		}



		int ICategoryProvider.GetCategoryForSCID(ref ColumnId pscid, ref Guid pguid)

		{

			ColumnId cid = new ColumnId();

			cid.guid = pscid.guid;

			cid.pid = pscid.pid;



			// A column id with the unknown format id is looked up under the folder's own class id
			// instead.
			if (cid.guid == Win32.FMTD_UNKNOWN)

			{

				Guid clsid;

				parent.GetClassIDImpl(out clsid);

				cid.guid = clsid;

			}



			ShellColumn scol = ColumnFromColumnId(ref cid);

			if (scol == null)

			{

				return Win32.S_FALSE;

			}



			// For example, a column Index of 3 gives a GUID whose first byte is 3 and whose other
			// fifteen bytes are zero; CreateCategory later reads that byte back.
			byte[] bytes = new byte[16];

			bytes[0] = (byte)scol.Index;

			pguid = new Guid(bytes);



			return Win32.S_OK;

		}



		/// <summary>
		/// No named categories are listed, and the empty enumerator reports zero items fetched.
		/// </summary>
		int ICategoryProvider.EnumCategories(out IEnumGUID penum)
		{

			penum = new EmptyEnumGuid();

			return Win32.S_OK;

		}



		int ICategoryProvider.GetCategoryName(ref Guid pguid, IntPtr pszName, uint cch)
		{

			Win32.StringCopyToUnmanagedMemW(string.Empty, pszName, cch);

			return Win32.S_OK;

		}



		int ICategoryProvider.CreateCategory(ref Guid pguid, ref Guid riid, ref IntPtr ppv)
		{

			ppv = IntPtr.Zero;



			int rtn = Win32.S_FALSE;



			// Only ICategorizer requests are served; any other interface gets E_NOINTERFACE.
			if (Win32.IID_ICategorizer.Equals(riid))

			{

				byte[] raw = pguid.ToByteArray();



				ShellColumn[] colList = parent.GetColumnsReal();

				if (raw[0] < 0 || raw[0] >= colList.Length)

				{

					ppv = IntPtr.Zero;

					return Win32.S_FALSE;

				}



				ShellColumn scol = colList[raw[0]];



				Categorizer cat = null;

				if (scol.categorizerType == CategorizerType.Alphabetical)

				{

					cat = new AlphabeticalCategorizer(parent, scol);

				}

				else if (scol.categorizerType == CategorizerType.String)

				{

					cat = new StringCategorizer(parent, scol);

				}

				else if (scol.categorizerType == CategorizerType.Custom)

				{

					// Custom columns use whatever the folder returns; a null result leads to
					// S_FALSE below.
					cat = parent.GetCategorizer(scol);
				}



				if (cat == null)

				{

					return Win32.S_FALSE;

				}



				ppv = System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(cat, typeof (ICategorizer));

				rtn = Win32.S_OK;

			}

			else

			{

				rtn = Win32.E_NOINTERFACE;

			}



			return rtn;

		}



		#endregion



	}

}
