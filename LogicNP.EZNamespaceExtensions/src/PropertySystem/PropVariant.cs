using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
	/// <summary>
	/// A PROPVARIANT laid out as the native one: a type tag, three reserved words and the value
	/// union. Values set from managed code are held in task memory and freed by Dispose alone:
	/// a value handed out through IPropertyStore.GetValue is owned and cleared by the caller.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public sealed class PropVariant : IDisposable
	{
		private const ushort VT_EMPTY = 0;
		private const ushort VT_I2 = 2;
		private const ushort VT_I4 = 3;
		private const ushort VT_R4 = 4;
		private const ushort VT_R8 = 5;
		private const ushort VT_BSTR = 8;
		private const ushort VT_BOOL = 11;
		private const ushort VT_UI1 = 17;
		private const ushort VT_UI2 = 18;
		private const ushort VT_UI4 = 19;
		private const ushort VT_I8 = 20;
		private const ushort VT_UI8 = 21;
		private const ushort VT_LPWSTR = 31;
		private const ushort VT_FILETIME = 64;
		private const ushort VT_VECTOR = 0x1000;

		private ushort vt;
		private ushort reserved1;
		private ushort reserved2;
		private ushort reserved3;
		private IntPtr p1;
		private IntPtr p2;

		public PropVariant()
		{
		}

		/// <summary>
		/// Holds value as the matching variant type: strings as VT_LPWSTR, byte arrays as a
		/// vector of bytes, dates as VT_FILETIME.
		/// </summary>
		public PropVariant(object value)
		{
			if(value == null) vt = VT_EMPTY;
			else if(value is string) { vt = VT_LPWSTR; p1 = Marshal.StringToCoTaskMemUni((string)value); }
			else if(value is bool) { vt = VT_BOOL; p1 = (IntPtr)((bool)value ? -1 : 0); }
			else if(value is int) { vt = VT_I4; p1 = (IntPtr)(int)value; }
			else if(value is uint) { vt = VT_UI4; SetLong((uint)value); }
			else if(value is short) { vt = VT_I2; p1 = (IntPtr)(short)value; }
			else if(value is ushort) { vt = VT_UI2; p1 = (IntPtr)(ushort)value; }
			else if(value is byte) { vt = VT_UI1; p1 = (IntPtr)(byte)value; }
			else if(value is long) { vt = VT_I8; SetLong((long)value); }
			else if(value is ulong) { vt = VT_UI8; SetLong(unchecked((long)(ulong)value)); }
			else if(value is double) { vt = VT_R8; SetLong(BitConverter.DoubleToInt64Bits((double)value)); }
			else if(value is float) { vt = VT_R4; SetLong(BitConverter.ToInt32(BitConverter.GetBytes((float)value), 0)); }
			else if(value is DateTime) { vt = VT_FILETIME; SetLong(((DateTime)value).ToFileTime()); }
			else if(value is byte[]) SetBytes((byte[])value);
			else if(value is MemoryPropertyStore) SetBytes(((MemoryPropertyStore)value).Serialize());
			else throw new ArgumentException("Unsupported property value type: " + value.GetType());
		}

		public object Value
		{
			get
			{
				switch(vt)
				{
					case VT_EMPTY: return null;
					case VT_LPWSTR: return Marshal.PtrToStringUni(p1);
					case VT_BSTR: return Marshal.PtrToStringBSTR(p1);
					case VT_BOOL: return unchecked((short)(long)p1) != 0;
					case VT_I2: return unchecked((short)(long)p1);
					case VT_UI2: return unchecked((ushort)(long)p1);
					case VT_UI1: return unchecked((byte)(long)p1);
					case VT_I4: return unchecked((int)(long)p1);
					case VT_UI4: return unchecked((uint)GetLong());
					case VT_I8: return GetLong();
					case VT_UI8: return unchecked((ulong)GetLong());
					case VT_R8: return BitConverter.Int64BitsToDouble(GetLong());
					case VT_R4: return BitConverter.ToSingle(BitConverter.GetBytes(unchecked((int)GetLong())), 0);
					case VT_FILETIME: return DateTime.FromFileTime(GetLong());
					case VT_VECTOR | VT_UI1:
						byte[] bytes = new byte[unchecked((int)(long)p1)];
						if(bytes.Length > 0) Marshal.Copy(p2, bytes, 0, bytes.Length);
						return bytes;
					default:
						throw new NotSupportedException("Unsupported variant type " + vt);
				}
			}
		}

		private void SetBytes(byte[] bytes)
		{
			vt = VT_VECTOR | VT_UI1;
			p1 = (IntPtr)bytes.Length;
			p2 = Marshal.AllocCoTaskMem(Math.Max(bytes.Length, 1));
			Marshal.Copy(bytes, 0, p2, bytes.Length);
		}

		/// <summary>
		/// An 8-byte value starts at the union, which on 32-bit spans both pointer fields.
		/// </summary>
		private unsafe void SetLong(long value)
		{
			fixed(IntPtr* p = &p1)
			{
				*(long*)p = value;
			}
		}

		private unsafe long GetLong()
		{
			fixed(IntPtr* p = &p1)
			{
				return IntPtr.Size == 8 || vt == VT_I8 || vt == VT_UI8 || vt == VT_R8 || vt == VT_FILETIME
					? *(long*)p
					: *(int*)p;
			}
		}

		[DllImport("ole32.dll")]
		private static extern int PropVariantClear([In, Out] PropVariant pvar);

		/// <summary>
		/// Frees what the value holds. Values set here are freed directly; any other value, as
		/// filled in by a property store, is freed by PropVariantClear.
		/// </summary>
		public void Dispose()
		{
			switch(vt)
			{
				case VT_LPWSTR:
					Marshal.FreeCoTaskMem(p1);
					break;
				case VT_VECTOR | VT_UI1:
					Marshal.FreeCoTaskMem(p2);
					break;
				case VT_EMPTY: case VT_BOOL: case VT_I2: case VT_UI2: case VT_UI1: case VT_I4:
				case VT_UI4: case VT_I8: case VT_UI8: case VT_R8: case VT_R4: case VT_FILETIME:
					break;
				default:
					PropVariantClear(this);
					break;
			}
			vt = VT_EMPTY;
			p1 = IntPtr.Zero;
			p2 = IntPtr.Zero;
		}
	}
}
