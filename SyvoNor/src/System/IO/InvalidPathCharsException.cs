/*
 * IO exception with a fixed invalid-path-characters message, optionally wrapping the exception
 * that caused it.
 */
namespace System.IO
{
    public class InvalidPathCharsException : IOException
    {
        const string MSG = "Invalid path chars.";

        public InvalidPathCharsException() : base(MSG)
        {
        }

        public InvalidPathCharsException(Exception e) : base(MSG, e)
        {
        }
    }
}
