/*
 * Exception for a non-success HTTP status. Its message is fixed text for 401, 403, 404 and 500,
 * and the HttpStatusCode enum name otherwise.
 */
using System.Net;
using Telrania.Http.Response;

namespace Melretix.Api.Exceptions
{
    public class ApiResponseException : System.Exception
    {
        readonly HttpResponse _response;

        public ApiResponseException(HttpResponse response) : base(GetResponseMessage(response))
        {
            _response = response;
        }

        static string GetResponseMessage(HttpResponse stringResponse)
        {
            switch (stringResponse.StatusCode)
            {
                case 401:
                    return "Unauthorized";
                case 403:
                    return "Forbidden";
                case 404:
                    return "Not Found";
                case 500:
                    return "Internal server error";
                default:
                    // For example, 400 gives "BadRequest", while a code with no enum member, such
                    // as 299, gives its number "299".
                    return ((HttpStatusCode) stringResponse.StatusCode).ToString();
            }
        }
    }
}
