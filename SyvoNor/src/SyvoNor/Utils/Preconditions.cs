using System;

namespace SyvoNor.Utils
{
    /// <summary>
    /// Argument and state checks that throw when the condition does not hold.
    /// </summary>
    public static class Preconditions
    {
        public static void CheckArgument(bool expression)
        {
            if (!expression)
            {
                throw new ArgumentException();
            }
        }

        public static void CheckArgument(bool expression, string message)
        {
            if (!expression)
            {
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// The message is a format string filled with args.
        /// </summary>
        public static void CheckArgument(bool expression, string messageFormat, params object[] args)
        {
            if (!expression)
            {
                // The message is formatted only on failure. A malformed format string throws
                // FormatException instead of ArgumentException.
                throw new ArgumentException(string.Format(messageFormat, args));
            }
        }

        public static T CheckNotNull<T>(T reference)
        {
            // For a non-nullable value type T this comparison is always false, so such a value
            // always passes. A null Nullable<T> throws.
            if (reference == null)
            {
                throw new ArgumentNullException();
            }
            return reference;
        }

        public static T CheckNotNull<T>(T reference, string message)
        {
            if (reference == null)
            {
                // The parameter name is left null and only the message is set.
                throw new ArgumentNullException(null, message);
            }
            return reference;
        }

        public static void CheckState(bool expression)
        {
            if (!expression)
            {
                throw new InvalidOperationException();
            }
        }

        public static void CheckState(bool expression, string message)
        {
            if (!expression)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
