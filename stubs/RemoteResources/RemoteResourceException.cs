// Replaces the RemoteResources library's exceptions (stand-in written from the game's callers).
using System;

namespace RemoteResources
{
    /// <summary>
    /// A resource could not be downloaded or read.
    /// </summary>
    public class RemoteResourceException : Exception
    {
        public RemoteResourceException(string message) : base(message)
        {
        }

        public RemoteResourceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The storage has less free space than the download needs.
    /// </summary>
    public class RemoteResourceLowDiskSpaceException : RemoteResourceException
    {
        public RemoteResourceLowDiskSpaceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// What was received is not a valid resource (wrong size, failed check, unreadable data).
    /// </summary>
    public class RemoteResourceInvalidException : RemoteResourceException
    {
        public RemoteResourceInvalidException(string message) : base(message)
        {
        }

        public RemoteResourceInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
