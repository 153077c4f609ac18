/*
 * Custom exception type with the three usual Exception constructors: none, a message, or a message
 * with an inner cause.
 */
using System;

namespace rennozo.Models.Exceptions
{
    public class AppException : Exception
    {
        public AppException()
        {
        }

        public AppException(string message)
            : base(message)
        {
        }

        public AppException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
