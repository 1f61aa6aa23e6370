using System;

using System.Runtime.InteropServices;

using System.Collections;


using LogicNP.EZNamespaceExtensions.PropertySystem;



namespace LogicNP.EZNamespaceExtensions

{
	// String categorizer 

	internal class StringCategorizer: Categorizer

	{

		private const int DEFAULT_CATEGORY = 0;



		// the key of this hashmap is the column value 

		// the different categories is order by adding time.

		private IDictionary ht;

		private ArrayList stringValues;



		private int currCatID;



		private static readonly string Unspecified = "Unspecified";



		internal StringCategorizer(NSEFolder parent, ShellColumn column): base(parent, column)

		{

			// Category ids are positions in stringValues, and ht maps each value back to its id,
			// so both must grow together, one entry per distinct value.
			ht = new Hashtable(5);

			currCatID = 0;



			stringValues = new ArrayList(5);

			// Add the default value into the first place.

			stringValues.Add(Unspecified);

			// Id 0 is reserved for items with no value, so the first real value gets id 1.
			ht[Unspecified] = currCatID;

			currCatID++;

		}



		// categories are ordered by their names.

		public override int OnCompareCategories(int catID1, int catID2)

		{

			// The ids passed in must have been issued by OnGetCategory on this instance, or the
			// index is out of range.
			string name1 = (string)stringValues[catID1];

			string name2 = (string)stringValues[catID2];

			return string.Compare(name1, name2, StringComparison.InvariantCulture);

		}



		// here we get the string value in one column and use it as the category name.

		// So catID are tied to the column value. catID should be zero-based because it is

		// the index of the array.

		public override int OnGetCategory(NSEItem child)

		{

			VARIANT v = new VARIANT();

			v.vt = PropertyType.VT_EMPTY;

			if (!child.GetColumnValueEx(ref v, column))

			{

				return DEFAULT_CATEGORY;

			}



			string val = Helper.VariantToString(ref v);

			if (val == null || val == String.Empty)

			{

				return DEFAULT_CATEGORY;

			}



			// Lookup is by exact string, so "abc" and "ABC" land in different categories. Ids
			// follow first appearance, so the same value can get different ids on different
			// categorizer instances.
			if (ht.Contains(val))

			{

				// the catID already exists for this sting

				return (int) ht[val];

			}



			ht[val] = currCatID;

			stringValues.Add(val);



			int ret = currCatID;

			currCatID++;



			return ret;

		}



		// StringCategorizer used StringValues as category name

		public override string OnGetCategoryName(int catID)

		{

			return stringValues[catID] as string;

		}



	}



	// Alphabetical categorizer 

	internal class AlphabeticalCategorizer: Categorizer

	{

		private const int DEFAULT_CATEGORY = 0;

		private const int OTHER_CATEGORY = 1;



		internal AlphabeticalCategorizer(NSEFolder parent, ShellColumn column): base(parent, column)

		{

		}



		// computing the catid according to the first char of its column value.

		public override int OnGetCategory(NSEItem child)

		{

			VARIANT v = new VARIANT();

			v.vt = PropertyType.VT_EMPTY;

			if (!child.GetColumnValueEx(ref v, column))

			{

				return DEFAULT_CATEGORY;

			}



			string val = Helper.VariantToString(ref v);

			if (val == null || val == String.Empty)

			{

				return DEFAULT_CATEGORY;

			}



            Char ch = Char.ToUpper(val[0]);



            if (Char.IsLetter(ch))

            {

                // After ToUpper, 'A' becomes 2 and 'Z' becomes 27. Letters outside A to Z, such as
                // accented ones, also count as letters and give ids outside that range.
                return ch - 'A' + OTHER_CATEGORY + 1;

            }



            return OTHER_CATEGORY;



        }



        // the category name is the first character of the column value. 

		public override string OnGetCategoryName(int catID)

		{

			if (catID == DEFAULT_CATEGORY)

			{

				return "Unspecified";

			}

			else if (catID == OTHER_CATEGORY)

			{

				return "Other";

			}

			else

			{

				// This reverses the mapping in OnGetCategory: id 2 gives "A".
				return (char) (catID + 'A' - OTHER_CATEGORY - 1) + "";

			}

		}



		public override int OnCompareCategories(int catID1, int catID2)

		{

			// Sorting by id gives Unspecified, then Other, then letters in order.
			return catID1.CompareTo(catID2);

		}

	}



	#region helper class: EmptyEnumGuid

	internal class EmptyEnumGuid: IEnumGUID

	{

		int IEnumGUID.Next(uint celt, IntPtr rgelt, IntPtr pceltFetched)
		{

			if (pceltFetched != IntPtr.Zero)

			{

				System.Runtime.InteropServices.Marshal.WriteInt32(pceltFetched, 0);

			}



			// S_FALSE with zero fetched reports that the sequence is already at its end.
			return Win32.S_FALSE;

		}





		int IEnumGUID.Skip(uint celt)
		{

			return Win32.S_OK;

		}





		int IEnumGUID.Reset()
		{

			return Win32.S_OK;

		}





		int IEnumGUID.Clone(ref IEnumGUID ppenum)
		{

			return Win32.S_FALSE;

		}



	}

	#endregion

}
