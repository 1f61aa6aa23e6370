/*
 * IO exception with a fixed no-permission message. It also records the path involved and whether
 * that path is a directory, and exposes both through read-only properties.
 */
namespace System.IO
{
    public class FileSystemAccessDenyException : IOException
    {
        readonly bool isDirectory;
        readonly string path;
        const string MSG = "Has no permission to read or write";

        public FileSystemAccessDenyException(string path, bool isDir) : base(MSG)
        {
            isDirectory = isDir;
            this.path = path;
        }

        /// <summary>
        /// Same as the two-argument constructor, but also keeps the causing exception as
        /// InnerException.
        /// </summary>
        public FileSystemAccessDenyException(string path, bool isDir, Exception e) : base(MSG, e)
        {
            isDirectory = isDir;
            this.path = path;
        }

        public bool IsDirectory { get { return isDirectory; } }
        public string Path { get { return path; } }
    }
}
