/*
 * Exception type offering the standard constructors: none, a message, or a message with an inner
 * exception.
 */
using System;

namespace Renlenia.Common
{
    public class FatalException : Exception
    {
        public FatalException()
        {
        }

        public FatalException(string msg)
            : base(msg)
        {
        }

        public FatalException(string msg, Exception e)
            : base(msg, e)
        {
        }
    }
}
