/*
 * Awaits an HTTP request and turns the HTTP library's incomplete-response and no-response
 * exceptions into this API's exceptions, adding the URL to each message. Other exceptions and
 * successful responses pass through unchanged.
 */
using System.Threading.Tasks;
using Telrania.Http.Exceptions;
using Telrania.Http.Response;
using Melretix.Api.Exceptions;

namespace Melretix.Api.Extensions
{
    public static class HttpResponseExtension
    {
        public static async Task<TResponse> WrapWithApiExceptionsAsync<TResponse>(this Task<TResponse> httpRequestTask, string url)
            where TResponse : HttpResponse
        {
            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context.
                return await httpRequestTask.ConfigureAwait(false);
            }
            catch (IncompleteResponseException exc)
            {
                throw new InvalidApiResponseException(exc.Response, exc.Message + ". Url: " + url, exc);
            }
            catch (NoResponseException exc)
            {
                throw new NoApiResponseException("Failed to get response. Url: " + url, exc);
            }
        }
    }
}
