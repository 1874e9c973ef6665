/*
 * Returns the text that follows "payload": from startIndex up to the last } in the response, so
 * payload must be the last field; {"sig":"a","payload":{"x":1}} gives {"x":1}.
 */
namespace BB.Features.Communication.Common
{
    public class ResponsePayloadProvider : IResponsePayloadProvider
    {
        private const string PayloadStartValue = "\"payload\":";
        private const string PayloadEndValue = "}";
        
        public string GetPayload(string response, int startIndex = 0)
        {
            var startPayloadIndex = response.IndexOf(PayloadStartValue, startIndex, System.StringComparison.Ordinal) + PayloadStartValue.Length;
            var endPayloadIndex = response.LastIndexOf(PayloadEndValue, System.StringComparison.Ordinal);
            var length = endPayloadIndex - startPayloadIndex;
            return response.Substring(startPayloadIndex, length);
        }
    }
}
