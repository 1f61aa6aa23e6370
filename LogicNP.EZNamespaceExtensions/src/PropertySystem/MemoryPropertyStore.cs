/*
 * Wraps a Windows in-memory property store, created through PSCreateMemoryPropertyStore, behind a
 * managed API for reading, writing, enumerating and serializing property values. Values cross into
 * native code as PropVariant objects that are disposed as soon as each get or set call returns.
 * Serialization casts the native store to IPersistStream and gives it a NativeStream adapter,
 * which forwards only Read and Write to a managed Stream, so native save and load work through
 * sequential reads and writes alone. Enumeration and Trace walk the store by index, pairing each
 * key from GetAt with its value looked up by key.
 */
using System;
using System.Security;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LogicNP.EZNamespaceExtensions.PropertySystem
{
    using IStream = global::System.Runtime.InteropServices.ComTypes.IStream;
    using STATSTG = global::System.Runtime.InteropServices.ComTypes.STATSTG;

    public sealed class MemoryPropertyStore : IEnumerable<KeyValuePair<PropertyKey, object>>
    {
        private readonly IPropertyStore _store;

        /// <summary>
        /// Asks the native store on every read, so the count reflects any SetValue that added a
        /// key.
        /// </summary>
        public int Count { get { return _store.GetCount(); } }

        public MemoryPropertyStore() {
            // The IID passed is the managed interface's GUID attribute, so the native call hands
            // back the store already as IPropertyStore.
            Guid tempStoreIId = typeof(IPropertyStore).GUID;
            int result = PropertySystem.PSCreateMemoryPropertyStore(tempStoreIId, out _store);
            // Any HRESULT other than S_OK, including other success codes, counts as failure and
            // the constructor throws.
            if (result != Win32.S_OK) {
                throw new Win32Exception(String.Format("Unable to create memory property store, error code: {0}", result));
            }
        }

        public PropertyKey GetPropertyKey(int index) { return _store.GetAt(index); }

        /// <summary>
        /// Resolves the index to a key first and then looks the value up by key, so a failed lookup
        /// comes back as null.
        /// </summary>
        public object GetValue(int index) { return GetValue(_store.GetAt(index)); }

        public object GetValue(PropertyKey key) {
            object result = null;
            // The bool result is discarded; any non-S_OK lookup yields null because TryGetValue
            // sets the out value to null.
            TryGetValue(key, out result);
            return result;
        }

        public bool TryGetValue(PropertyKey key, out object value) {
            using (PropVariant propvariant = new PropVariant()) {
                int result = _store.GetValue(ref key, propvariant);
                if (result != Win32.S_OK) {
                    value = null;
                    return false;
                }
                // The managed value is read out before the using block disposes the PropVariant.
                value = propvariant.Value;
            }
            return true;
        }

        /// <summary>
        /// Pass-through that leaves both the HRESULT and the lifetime of the caller's PropVariant
        /// to the caller.
        /// </summary>
        public int GetValue(ref PropertyKey key, PropVariant pv) { return _store.GetValue(ref key, pv); }

        /// <summary>
        /// Sets the value for a given key in the memory based store.
        /// </summary>
        public void SetValue(PropertyKey key, object value) {
            // The PropVariant is disposed once the native SetValue returns; a non-S_OK result
            // becomes a Win32Exception carrying that code.
            using (PropVariant propVariant = new PropVariant(value)) {
                int error = _store.SetValue(ref key, propVariant);
                if (error != Win32.S_OK) {
                    throw new Win32Exception(error);
                }
            }
        }

        /// <summary>
        /// Commits any changes to the store.
        /// </summary>
        public void Commit() { _store.Commit(); }

        /// <summary>
        /// Serializes this property store to the specified stream.
        /// </summary>
        public void Serialize(Stream stream) {
            if (stream == null) {
                throw new ArgumentNullException("stream");
            }
            // The cast performs a COM QueryInterface for IPersistStream on the native store.
            IPersistStream persist = (IPersistStream)_store;
            NativeStream nativeStream = new NativeStream(stream);
            // Passing true asks the store to clear its dirty flag after saving.
            persist.Save(nativeStream, true);
        }

        /// <summary>
        /// Serializes this property store to a byte[] array.
        /// </summary>
        public byte[] Serialize() {
            // Writes into a temporary MemoryStream and calls ToArray before the stream is
            // disposed.
            using (MemoryStream mStream = new MemoryStream()) {
                Serialize(mStream);
                return mStream.ToArray();
            }
        }

        /// <summary>
        /// A null array yields null rather than an empty store.
        /// </summary>
        public static MemoryPropertyStore Deserialize(byte[] bytes, bool throwOnError) {
            if (bytes == null) {
                return null;
            }
            using (MemoryStream mStream = new MemoryStream(bytes)) {
                return Deserialize(mStream, throwOnError);
            }
        }

        public static MemoryPropertyStore Deserialize(Stream stream, bool throwOnError) {
            if (stream == null) {
                return null;
            }
            // Load fills a freshly created empty store, so the result holds only what was read
            // from the stream.
            MemoryPropertyStore handler = new MemoryPropertyStore();
            IPersistStream persist = (IPersistStream)handler._store;
            NativeStream nativeStream = new NativeStream(stream);
            if (throwOnError) {
                persist.Load(nativeStream);
            }
            else {
                // With throwOnError false, any exception from Load is swallowed and the store is
                // returned as it stands after the attempt.
                try {
                    persist.Load(nativeStream);
                }
                catch { }
            }
            return handler;
        }

        public string Trace() {
            // Builds key=value pairs joined by a comma and space; keys use PropertyKey.ToString
            // and a null value becomes empty text.
            return string.Join(", ", this.Select(k => k.Key.ToString() + "=" + k.Value ));
        }

        /// <summary>
        /// Adapts a managed Stream to COM IStream so the native persistence calls can read from and
        /// write to it.
        /// </summary>
        public class NativeStream : IStream {
            private readonly Stream _stream;

            public NativeStream(Stream stream) {
                _stream = stream;
            }

            public void Read(byte[] pv, int cb, IntPtr pcbRead)
            {
                // Reads up to cb bytes into the start of pv and reports the actual count, which
                // can be smaller at end of stream, through pcbRead when the caller supplied one.
                int read = _stream.Read(pv, 0, cb);
                if (pcbRead != IntPtr.Zero) {
                    Marshal.WriteInt32(pcbRead, read);
                }
            }

            public void Write(byte[] pv, int cb, IntPtr pcbWritten)
            {
                // Reports cb as written, since Stream.Write either writes every byte or throws.
                _stream.Write(pv, 0, cb);
                if (pcbWritten != IntPtr.Zero) {
                    Marshal.WriteInt32(pcbWritten, cb);
                }
            }

            public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotImplementedException(); }
            public void SetSize(long libNewSize) { throw new NotImplementedException(); }
            public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotImplementedException(); }
            public void Commit(int grfCommitFlags) { throw new NotImplementedException(); }
            public void Revert() { throw new NotImplementedException(); }
            public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotImplementedException(); }
            public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotImplementedException(); }
            public void Clone(out IStream ppstm) { throw new NotImplementedException(); }
            public void Stat(out STATSTG pstatstg, int grfStatFlag) { throw new NotImplementedException(); }
        }

        public IEnumerator<KeyValuePair<PropertyKey, object>> GetEnumerator() {
            // Count is re-read on every pass, so the loop bound follows the store's size during
            // iteration.
            for(int i = 0; i < Count; i++) {
                PropertyKey key = GetPropertyKey(i);
                object value = GetValue(key);
                yield return new KeyValuePair<PropertyKey,object>(key, value);
            }
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

        /// <summary>
        /// Method order follows the COM vtable, with GetClassID from IPersist first, so the members
        /// must not be reordered.
        /// </summary>
        [ComImport]
        [Guid("00000109-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IPersistStream {
            Guid GetClassID();
            [PreserveSig]
            int IsDirty();
            void Load(IStream pstm);
            void Save(IStream pstm, bool fClearDirty);
            long GetSizeMax();
        }
    }
}
