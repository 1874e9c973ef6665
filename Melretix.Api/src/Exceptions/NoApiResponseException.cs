/*
 * Exception for a request that got no HTTP response at all.
 */
namespace Melretix.Api.Exceptions
{
    public class NoApiResponseException : System.Exception
    {
        public NoApiResponseException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
