using Telrania.Http.Request;
using Telrania.Http.Response;

using System.Threading;
using System.Threading.Tasks;

namespace Telrania.Http
{
    public interface IHttpService
    {
        /// <summary>
        /// Returns the whole body as text; the token cancels the call.
        /// </summary>
        Task<HttpResponseWithStringContent> GetStringResponseAsync(HttpRequest request, CancellationToken cancellationToken);
    }
}
