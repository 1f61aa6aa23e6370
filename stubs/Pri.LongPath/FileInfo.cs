// Stand-in for Pri.LongPath.FileInfo (long-path aware file information): hands on to System.IO.FileInfo.
using System;

namespace Pri.LongPath
{
    public class FileInfo
    {
        private readonly System.IO.FileInfo _info;

        public FileInfo(string fileName)
        {
            _info = new System.IO.FileInfo(fileName);
        }

        public bool Exists => _info.Exists;

        public long Length => _info.Length;

        public DateTime CreationTime => _info.CreationTime;

        public DateTime CreationTimeUtc
        {
            get => _info.CreationTimeUtc;
            set => _info.CreationTimeUtc = value;
        }

        public string FullName => _info.FullName;

        public DateTime LastAccessTime => _info.LastAccessTime;

        public DateTime LastWriteTime => _info.LastWriteTime;

        public DateTime LastWriteTimeUtc
        {
            get => _info.LastWriteTimeUtc;
            set => _info.LastWriteTimeUtc = value;
        }
    }
}
