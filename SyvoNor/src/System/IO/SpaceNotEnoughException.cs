/*
 * IO exception with a fixed not-enough-space message. It carries the affected path and a file
 * size, both set once by the constructors and exposed as read-only properties.
 */
namespace System.IO
{
    public class SpaceNotEnoughException : IOException
    {
        readonly string path;
        readonly long fileSize;
        const string MSG = "Available space not enough.";

        public SpaceNotEnoughException(string path, long fileSize) : base(MSG)
        {
            this.path = path;
            this.fileSize = fileSize;
        }

        /// <summary>
        /// Same as the two-argument constructor, but also keeps the underlying exception as
        /// InnerException.
        /// </summary>
        public SpaceNotEnoughException(string path, long fileSize, Exception e) : base(MSG, e)
        {
            this.path = path;
            this.fileSize = fileSize;
        }

        public string Path { get { return path; } }
        public long FileSize { get { return fileSize; } }
    }
}
