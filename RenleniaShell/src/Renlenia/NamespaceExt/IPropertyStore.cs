/*
 * Declares the COM property store interface and the key struct that pairs a format GUID with a
 * property id.
 */
using System;
using System.Runtime.InteropServices;

namespace Renlenia.NamespaceExt {
    /// <summary>
    /// Because the interface is IUnknown-based, its methods map to slots in declaration order, so
    /// reordering them breaks calls.
    /// </summary>
    [ComImport, Guid("886d8eeb-8cf2-4446-8d02-cdba1dbdcf99"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyStore {
        /// <summary>
        /// The count and index are declared as uint here.
        /// </summary>
        void GetCount([Out] out uint cProps);
        void GetAt([In] uint prop, out PROPERTYKEY key);
        void GetValue([In] ref PROPERTYKEY key, out PROPVARIANT val);
        void SetValue([In] ref PROPERTYKEY key, [In] ref PROPVARIANT val);
        void Commit();
    }

    public struct PROPERTYKEY {
        public Guid fmtid;
        public UInt32 pid;
    }
}
