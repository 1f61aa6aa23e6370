// Stand-in for Pri.LongPath.DirectoryInfo (long-path aware directory information): hands on to System.IO.DirectoryInfo.
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

namespace Pri.LongPath
{
    /// <summary>
    /// Results come from System.IO.DirectoryInfo, without Pri.LongPath's long-path handling.
    /// </summary>
    public class DirectoryInfo
    {
        private readonly System.IO.DirectoryInfo _info;

        public DirectoryInfo(string path)
        {
            _info = new System.IO.DirectoryInfo(path);
        }

        public bool Exists => _info.Exists;

        public string FullName => _info.FullName;

        public FileAttributes Attributes => _info.Attributes;

        public DateTime CreationTime => _info.CreationTime;

        public DateTime LastAccessTime => _info.LastAccessTime;

        public DateTime LastWriteTime => _info.LastWriteTime;

        public DirectoryInfo[] GetDirectories() =>
            _info.GetDirectories().Select(d => new DirectoryInfo(d.FullName)).ToArray();

        public DirectorySecurity GetAccessControl() => _info.GetAccessControl();

        public DirectorySecurity GetAccessControl(AccessControlSections includeSections) =>
            _info.GetAccessControl(includeSections);

        public void SetAccessControl(DirectorySecurity directorySecurity) => _info.SetAccessControl(directorySecurity);
    }
}
