/*
 * Declares Propsys.dll entry points for creating an in-memory property store and for registering
 * or unregistering property schema files. The managed wrappers reject a null path and turn failing
 * HRESULTs into Win32Exception.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    public static class PropertySystem
    {
        [DllImport("Propsys.dll", EntryPoint = "PSRegisterPropertySchema", CharSet = CharSet.Unicode)]
        static extern int PSRegisterPropertySchema(string pszPath);

        [DllImport("Propsys.dll", EntryPoint = "PSUnregisterPropertySchema", CharSet = CharSet.Unicode)]
        static extern Int32 PSUnregisterPropertySchema([In, MarshalAs(UnmanagedType.LPWStr)] string pszPath);

        /// <summary>
        /// The GUID is marshalled as a pointer to the struct, the form the native riid argument
        /// takes; the store comes back as an interface pointer.
        /// </summary>
        [DllImport("Propsys.dll")]
        [SuppressUnmanagedCodeSecurity]
        public static extern Int32 PSCreateMemoryPropertyStore([In, MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IPropertyStore store);

        public static void UnregisterPropertySchema(string filePath) {
            if (filePath == null) {
                throw new ArgumentNullException("filePath");
            }
            // The path is made absolute against the current directory before the native call, and
            // any result other than S_OK throws.
            Int32 hResult = PSUnregisterPropertySchema(Path.GetFullPath(filePath));
            if (hResult != Win32.S_OK) {
                throw new Win32Exception(hResult);
            }	
        }

        public static void RegisterPropertySchema(string filePath) {
            if (filePath == null) {
                throw new ArgumentNullException("filePath");
            }
            // Relative paths are resolved against the current directory before registration.
            int hResult = PSRegisterPropertySchema(Path.GetFullPath(filePath));
            if (hResult != Win32.S_OK 
                && hResult != 0x000401A0) { // INPLACE_S_TRUNCATED - Succeeded but the value was truncated.
                throw new Win32Exception(hResult);
            }
        }
    }
}
