/*
 * Exception for an expired app token, with the three usual constructors for message and
 * inner-exception chaining.
 */
using System;

namespace rennozo.Models.Exceptions
{
    public class AppTokenExpiredException : Exception
    {
        public AppTokenExpiredException()
        {
        }

        public AppTokenExpiredException(string message)
            : base(message)
        {
        }

        public AppTokenExpiredException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
