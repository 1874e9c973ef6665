/*
 * HTTP pipeline stage that lets the diagnostics processor add request headers before sending and
 * inspect the response afterwards.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.AkamaiDiagnostics.HttpClientHandlerCommon
{
    internal class AkamaiDiagnosticsHttpMessageDelegatingHandler : DelegatingHandler
    {
        private readonly IAkamaiDiagnosticsProcessor _akamaiDiagnosticsProcessor;

        public AkamaiDiagnosticsHttpMessageDelegatingHandler(HttpMessageHandler httpMessageHandler, IAkamaiDiagnosticsProcessor akamaiDiagnosticsProcessor)
            : base(httpMessageHandler)
        {
            _akamaiDiagnosticsProcessor = akamaiDiagnosticsProcessor;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            bool isPrepared = _akamaiDiagnosticsProcessor.PrepareRequest(request);
            // If sending throws, the exception propagates and no response processing happens.
            var response = await base.SendAsync(request, cancellationToken);

            if (isPrepared)
            {
                _akamaiDiagnosticsProcessor.ProcessResponse(response);
            }

            return response;
        }
    }
}
