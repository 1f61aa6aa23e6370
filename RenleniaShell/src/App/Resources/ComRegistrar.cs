/*
 * Stores or removes a type's GUID as a named value under one fixed subkey of the local machine
 * registry hive. Adding creates the subkey when it is missing. Removing silently ignores a missing
 * subkey or value. Both methods format the GUID with the same pooled format string, so a value
 * that one writes is the one the other deletes.
 */
using System;
using Renlenia.Common;

namespace App.Resources {
    static class ComRegistrar {
        public static void AddApprovedExtension(Type type, string name) {
            if (type == null) {
                throw new ArgumentNullException(StringPool.ReadString(13023));
            }
            if (name == null) {
                throw new ArgumentNullException(StringPool.ReadString(13032));
            }
            // CreateSubKey opens an existing key or creates it, so a null result is treated as
            // failure.
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(StringPool.ReadString(13055))) {
                if (key == null) {
                    throw new ApplicationException(StringPool.ReadString(13191));
                }
                key.SetValue(type.GUID.ToString(StringPool.ReadString(7108)), name);
            }
        }
        public static void RemoveApprovedExtension(Type type) {
            if (type == null) {
                throw new ArgumentNullException(StringPool.ReadString(13023));
            }
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(StringPool.ReadString(13055), true)) {
                if (key == null) {
                    return;
                }
                // Passing false means a value that is already absent raises no exception.
                key.DeleteValue(type.GUID.ToString(StringPool.ReadString(7108)), false);
            }
        }
    }
}
