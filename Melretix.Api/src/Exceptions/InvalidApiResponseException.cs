/*
 * Exception for a response that arrived but could not be used, stored with its message and cause.
 */
using Telrania.Http.Response;

namespace Melretix.Api.Exceptions
{
    public class InvalidApiResponseException : System.Exception
    {
        readonly HttpResponse _response;

        public InvalidApiResponseException(HttpResponse response, string message, System.Exception innerException) : base(message, innerException)
        {
            _response = response;
        }
    }
}
