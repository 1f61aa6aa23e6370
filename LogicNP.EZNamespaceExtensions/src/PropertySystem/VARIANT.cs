/*
 * Mirrors the native VARIANT layout so managed code can fill a type tag and payload before handing
 * it to native calls. Each SetValue overload sets vt and then writes the value into the payload
 * starting at data1, either as a pointer-sized integer or, for 64-bit and floating-point values,
 * as a raw bit copy through an unsafe pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace LogicNP.EZNamespaceExtensions.PropertySystem {
  /// <summary>
  /// Field order and sizes must stay as they are: a 2-byte tag, three 2-byte reserved words, then
  /// two pointer-sized payload fields.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
    public struct VARIANT {
        [MarshalAs(UnmanagedType.I2)]
        public PropertyType vt;
        [MarshalAs(UnmanagedType.I2)]
        internal Int16 reserved1;
        [MarshalAs(UnmanagedType.I2)]
        internal Int16 reserved2;
        [MarshalAs(UnmanagedType.I2)]
        internal Int16 reserved3;
        internal IntPtr data1;
        internal IntPtr data2;

        public void SetValue(string value) {
            vt = PropertyType.VT_BSTR;
            // The BSTR is allocated natively and only its pointer is kept in data1.
            data1 = Win32.SysAllocString(value);
        }
        unsafe void SetLong(UInt64 value) {
            // Pins the field and writes 8 bytes from data1 onward; in a 32-bit process this spans
            // both data1 and data2.
            fixed (void* ptr = &this.data1) {
                *((Int64*)ptr) = (Int64)value;
            }
        }

        unsafe void SetDouble(double value) {
            fixed (void* ptr = &this.data1) {
                *((Double*)ptr) = value;
            }
        }

        /// <summary>
        /// Writes only the first 4 bytes; the rest of data1 keeps whatever it held before.
        /// </summary>
        unsafe void SetFloat(float value) {
            fixed (void* ptr = &this.data1) {
                *((float*)ptr) = value;
            }
        }

        public void SetValue(UInt64 value) {
            vt = PropertyType.VT_UI8;
            SetLong(value);
        }

        public void SetValue(Int64 value) {
            vt = PropertyType.VT_UI8;
            SetLong((UInt64)value);
        }

        /// <summary>
        /// VT_DATE
        /// </summary>
        public void SetValue(DateTime value) {
            SetValue(value, false);
        }

        public void SetValue(DateTime value, bool convertToLocal) {
            vt = PropertyType.VT_DATE;
            SYSTEMTIME st;
            // ToFileTime converts the DateTime to UTC file-time ticks, so convertToLocal turns
            // that UTC value back into local time.
            Int64 fValue = value.ToFileTime();
            FILETIME fTime = FILETIME.FromTicks(fValue);
            if (convertToLocal) { // adjust file time to local representations (e.g. timezone)
                FILETIME localFileTime;
                Win32.FileTimeToLocalFileTime(ref fTime, out localFileTime);
                fTime = localFileTime;
            }
            // The FILETIME is split into calendar fields and then converted to an automation date,
            // whose 8 bytes arrive in fValue and are stored unchanged.
            Win32.FileTimeToSystemTime(ref fTime, out st);
            Win32.SystemTimeToVariantTime(ref st, out fValue);
            SetLong((UInt64)fValue);
        }
        /// <summary>
        /// VT_BOOL
        /// </summary>
        public void SetValue(bool value) {
            vt = PropertyType.VT_BOOL;
            // Automation booleans use -1 for true and 0 for false.
            data1 = (IntPtr)((value) ? -1 : 0);
        }

        public void SetValue(Int32 value) {
            vt = PropertyType.VT_I4;
            // Values of 32 bits or fewer fit directly into the pointer-sized data1.
            data1 = (IntPtr)value;
        }

        public void SetValue(UInt32 value) {
            vt = PropertyType.VT_UI4;
            data1 = (IntPtr)value;
        }

        public void SetValue(double value) {
            vt = PropertyType.VT_R8;
            SetDouble(value);
        }

        public void SetValue(byte value) {
            vt = PropertyType.VT_UI1;
            data1 = (IntPtr)value;
        }

        public void SetValue(sbyte value) {
            vt = PropertyType.VT_I1;
            data1 = (IntPtr)value;
        }

        public void SetValue(Int16 value) {
            vt = PropertyType.VT_I2;
            data1 = (IntPtr)value;
        }

        public void SetValue(UInt16 value) {
            vt = PropertyType.VT_UI2;
            data1 = (IntPtr)value;
        }

        public void SetValue(float value) {
            vt = PropertyType.VT_R4;
            SetFloat(value);
        }
    }
}
