using System;

namespace Telrania.AdManagement
{
    /// <summary>
    /// Represents a generic PAM exception.
    /// <para />
    /// Throws in case of unrecoverable PAM related error.
    /// </summary>
    public class PamException : Exception
    {
        /// <summary>
        /// Base type for errors raised by this library; AdException derives from it.
        /// </summary>
        public PamException()
        {
        }

        public PamException(string message) 
            : base(message)
        {
        }

        public PamException(string message, Exception inner) 
            : base(message, inner)
        {
        }
    }
}
