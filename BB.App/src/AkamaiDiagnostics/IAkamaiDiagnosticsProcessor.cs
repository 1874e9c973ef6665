/*
 * Two-step contract: PrepareRequest runs before sending, and the delegating handler calls
 * ProcessResponse only when PrepareRequest returned true.
 */
using System.Net.Http;

namespace BB.App.AkamaiDiagnostics
{
    internal interface IAkamaiDiagnosticsProcessor
    {
        bool PrepareRequest(HttpRequestMessage httpRequestMessage);

        void ProcessResponse(HttpResponseMessage httpResponseMessage);
    }
}
