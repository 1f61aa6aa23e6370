// Stand-in for Winterdom.IO.FileMap's MemoryMappedFile (a memory-mapped file library not served by
// any registry here): only the members that the Rdiff code calls, handing on to
// System.IO.MemoryMappedFiles.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Winterdom.IO.FileMap
{
    /// <summary>
    /// A mapping of a file on disk. A read/write mapping grows the file to the given size.
    /// </summary>
    public class MemoryMappedFile : IDisposable
    {
        private System.IO.MemoryMappedFiles.MemoryMappedFile mapping;
        private readonly bool writable;

        private MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile mapping, bool writable)
        {
            this.mapping = mapping;
            this.writable = writable;
        }

        /// <summary>
        /// Maps the existing file at fileName, maxSize bytes long.
        /// </summary>
        public static MemoryMappedFile Create(string fileName, MapProtection protection, long maxSize)
        {
            bool writable = protection == MapProtection.PageReadWrite;
            FileStream file = new FileStream(fileName, FileMode.Open,
                writable ? FileAccess.ReadWrite : FileAccess.Read,
                writable ? FileShare.None : FileShare.Read);
            try
            {
                // As with a Win32 mapping, a writable mapping grows the file to maxSize (Mono's
                // CreateFromFile refuses a capacity beyond the file's length).
                if (writable && file.Length < maxSize)
                {
                    file.SetLength(maxSize);
                }
                var mapping = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(file, null, maxSize,
                    writable ? MemoryMappedFileAccess.ReadWrite : MemoryMappedFileAccess.Read,
                    null, HandleInheritability.None, false);
                return new MemoryMappedFile(mapping, writable);
            }
            catch
            {
                file.Dispose();
                throw;
            }
        }

        /// <summary>
        /// A seekable stream over size bytes of the mapping from offset.
        /// </summary>
        public Stream MapView(MapAccess access, long offset, int size)
        {
            if (mapping == null)
            {
                throw new ObjectDisposedException("MemoryMappedFile");
            }
            if (access == MapAccess.FileMapWrite && !writable)
            {
                throw new UnauthorizedAccessException("The mapping is read-only.");
            }
            return mapping.CreateViewStream(offset, size,
                access == MapAccess.FileMapWrite ? MemoryMappedFileAccess.ReadWrite : MemoryMappedFileAccess.Read);
        }

        public void Dispose()
        {
            if (mapping != null)
            {
                mapping.Dispose();
                mapping = null;
            }
        }
    }
}
