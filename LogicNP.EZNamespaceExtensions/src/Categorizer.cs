using System;




using LogicNP.EZNamespaceExtensions.PropertySystem;



namespace LogicNP.EZNamespaceExtensions

{
	// the categorizer provided that category functionnality in NSEFolder

	// based on user-defined-way.

	public class Categorizer: ICategorizer



	{
		internal NSEFolder parent;
		internal ShellColumn column;



		#region constructor

		private Categorizer()

		{

		}



		// categorizer won't be used outside the namespace. Therefore, it should be protected in customized

		// namespace. I give its access right as internal temporarily just in case.



		protected internal Categorizer(NSEFolder parent, ShellColumn column)

		{

			this.parent = parent;

			this.column = column;

		}

		#endregion



		#region properties

		public NSEFolder Parent

		{

			get

			{

				return parent;

			}

		}



		public ShellColumn Column

		{

			get

			{

				return column;

			}

		}

		#endregion

		#region Categorizer Member

		int LogicNP.EZNamespaceExtensions.ICategorizer.GetDescription(IntPtr pszDesc, uint cch)
		{

			Win32.StringCopyToUnmanagedMemW("Description", pszDesc, cch);

			return Win32.S_OK;

		}



		// return a zero-based index to indicate this item is in which category

		public virtual int OnGetCategory(NSEItem child)

		{

			return 0;

		}



		unsafe int LogicNP.EZNamespaceExtensions.ICategorizer.GetCategory(int cidl, IntPtr[] apidl, IntPtr rgCategoryIds)
		{

			// rgCategoryIds must point to at least cidl ints; there is no bounds check on the
			// writes.
			int* pCategoryIds = (int*)(void*)rgCategoryIds;

			for (int i = 0; i < cidl; i++)

			{

				NSEItem item = parent.ChildFromPIDL(apidl[i]);

				if (item != null)

				{

					pCategoryIds[i] = OnGetCategory(item);

				}

				else

				{

					// Items that cannot be resolved to a child go into category 0, which the
					// built-in categorizers use for "Unspecified".
					pCategoryIds[i] = 0;

				}

			}



			return Win32.S_OK;

		}



		// you determine what the category ID means. Since this module is baisically

		// to do something like the Select Group By functionnality in Outlook, catID

		// should just be an index of categories and this index should better be set to

		// zero-based.



		// to give out a customized group name. The string passed to this function might be 

		// null or String.Empty, you need to provide a reasonable name under this condition.

		public virtual string OnGetCategoryName(int catID)

		{

			return String.Empty;

		}



		int LogicNP.EZNamespaceExtensions.ICategorizer.GetCategoryInfo(int dwCategoryId, ref CATEGORY_INFO pci)
		{

			// Every category gets the same normal flags; only the name comes from the subclass.
			pci.cif = CATEGORYINFO_FLAGS.CATINFO_NORMAL;

			pci.wszName = OnGetCategoryName(dwCategoryId);



			return Win32.S_OK;

		}



		public virtual int OnCompareCategories(int catID1, int catID2)

		{

			return 0;

		}



		int LogicNP.EZNamespaceExtensions.ICategorizer.CompareCategory(CATSORT_FLAGS csfFlags, int dwCategoryId1, int dwCategoryId2)
		{
			// csfFlags are ignored, so the order is whatever OnCompareCategories decides.
			return OnCompareCategories(dwCategoryId1, dwCategoryId2);

		}



		#endregion

	}
}
