/*
 * An exception type named for app API authentication failures. Its three constructors only forward
 * to Exception: none, a message, or a message plus an inner cause.
 */
using System;

namespace rennozo.Models.Exceptions
{
    public class AppApiAuthenticationException : Exception
    {
        public AppApiAuthenticationException()
        {
        }

        public AppApiAuthenticationException(string message)
            : base(message)
        {
        }

        public AppApiAuthenticationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
