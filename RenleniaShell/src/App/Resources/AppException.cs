/*
 * Application exception whose parameterless form takes its default message from the string pool.
 */
using System;

namespace App.Resources
{
    class AppException : Exception
    {
        public AppException() : base(StringPool.ReadString(326))
        {
        }

        public AppException(string message) : base(message)
        {
        }
    }
}
