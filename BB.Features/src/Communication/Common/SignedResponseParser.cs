/*
 * Splits a raw signed response string into sig and payload by text search, not JSON parsing. The
 * sig is the text between "sig":" and the next quote. The payload search then starts after that
 * quote, through the payload provider.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Common
{
    public class SignedResponseParser : ISignedResponseParser
    {
        private const string SigStartValue = "\"sig\":\"";
        private const string SigEndValue = "\"";

        private readonly IResponsePayloadProvider _responsePayloadProvider;

        public SignedResponseParser(IResponsePayloadProvider responsePayloadProvider)
        {
            _responsePayloadProvider = responsePayloadProvider;
        }

        public SignedResponse<string> Parse(string response)
        {
            var sigStartIndex = response.IndexOf(SigStartValue, System.StringComparison.Ordinal) + SigStartValue.Length;
            // For {"sig":"ab","payload":{}}, the sig is ab.
            var sigEndIndex = response.IndexOf(SigEndValue, sigStartIndex + 1, System.StringComparison.Ordinal);
            var length = sigEndIndex - sigStartIndex;
            var sig = response.Substring(sigStartIndex, length);
            return new SignedResponse<string>
            {
                sig = sig,
                payload = _responsePayloadProvider.GetPayload(response, sigEndIndex + 1)
            };
        }
    }
}
