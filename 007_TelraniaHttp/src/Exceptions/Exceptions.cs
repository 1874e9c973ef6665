using Telrania.Http.Response;

using System;

namespace Telrania.Http.Exceptions
{
    /// <summary>
    /// Thrown when a reply started but did not finish; Response holds what arrived.
    /// </summary>
    public class IncompleteResponseException : Exception
    {
        public readonly HttpResponse Response;

        public IncompleteResponseException(string message, HttpResponse httpResponseBase, Exception e) :
            base(message, e)
        {
            Response = httpResponseBase;
        }
    }

    /// <summary>
    /// Thrown when no reply came at all, so there is no response to attach.
    /// </summary>
    public class NoResponseException : Exception
    {
        public NoResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
