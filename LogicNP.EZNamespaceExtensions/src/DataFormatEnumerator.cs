using System;
using System.Windows.Forms;
using IDataObject = System.Windows.Forms.IDataObject;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// IEnumFORMATETC over the formats a data object holds. FileContents is offered as a stream,
	/// every other format as an HGLOBAL.
	/// </summary>
	internal class DataFormatEnumerator : IEnumFORMATETC
	{
		private const int DVASPECT_CONTENT = 1;
		private const int TYMED_HGLOBAL = 1;
		private const int TYMED_ISTREAM = 4;

		private readonly string[] formats;
		private int position;

		internal DataFormatEnumerator(IDataObject dataObject)
			: this(dataObject.GetFormats(), 0)
		{
		}

		private DataFormatEnumerator(string[] formats, int position)
		{
			// A data object with no formats enumerates nothing.
			this.formats = formats ?? new string[0];
			this.position = position;
		}

		internal static FORMATETC FormatFor(string name)
		{
			FORMATETC f = new FORMATETC();
			// DataFormats.GetFormat registers names it does not know. Clipboard format ids fit in
			// 16 bits, and the unchecked cast keeps the low 16.
			f.cfFormat = unchecked((ushort)DataFormats.GetFormat(name).Id);
			f.ptd = IntPtr.Zero;
			f.dwAspect = DVASPECT_CONTENT;
			// An lindex of -1 asks for all of the data.
			f.lindex = -1;
			f.tymed = name == NSEDataObject.CFSTR_FILECONTENTS ? TYMED_ISTREAM : TYMED_HGLOBAL;
			return f;
		}

		public unsafe int Next(int celt, ref FORMATETC rgelt, int[] pceltFetched)
		{
			int fetched = 0;
			// rgelt is the first element of the caller's array, which must have room for celt
			// entries.
			fixed(FORMATETC* p = &rgelt)
			{
				while(fetched < celt && position < formats.Length)
				{
					p[fetched++] = FormatFor(formats[position++]);
				}
			}
			if(pceltFetched != null && pceltFetched.Length > 0)
			{
				pceltFetched[0] = fetched;
			}
			// S_FALSE when fewer than celt remain. A celt of 0 returns S_OK.
			return fetched == celt ? Win32.S_OK : Win32.S_FALSE;
		}

		public int Skip(int celt)
		{
			// Clamped at the end. Landing exactly on the end returns S_FALSE.
			position = Math.Min(formats.Length, position + celt);
			return position < formats.Length ? Win32.S_OK : Win32.S_FALSE;
		}

		public int Reset()
		{
			position = 0;
			return Win32.S_OK;
		}

		public int Clone(IEnumFORMATETC[] ppenum)
		{
			if(ppenum == null || ppenum.Length == 0)
			{
				return Win32.E_INVALIDARG;
			}
			// The clone shares the formats array, copies the position, and then advances on its
			// own.
			ppenum[0] = new DataFormatEnumerator(formats, position);
			return Win32.S_OK;
		}
	}
}
