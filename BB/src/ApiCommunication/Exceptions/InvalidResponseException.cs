using System;
using Core;

namespace ApiCommunication.Exceptions
{
    /// <summary>
    /// A reply arrived but could not be read as the expected response.
    /// </summary>
    public class InvalidResponseException : AppException
    {
        public InvalidResponseException(string message) : base(message)
        {
        }

        public InvalidResponseException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
