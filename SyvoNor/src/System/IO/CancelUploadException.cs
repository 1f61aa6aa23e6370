/*
 * IO exception for a cancelled upload. The parameterless constructor supplies a fixed message
 * saying the file has been deleted.
 */
namespace System.IO
{
    public class CancelUploadException : IOException
    {
        const string MSG = "File has been deleted.";

        public CancelUploadException() : base(MSG)
        {
        }

        public CancelUploadException(string msg) : base(msg)
        {
        }

        public CancelUploadException(string msg, Exception e) : base(msg, e)
        {
        }
    }
}
