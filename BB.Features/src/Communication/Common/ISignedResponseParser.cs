/*
 * Parses a raw response string into a SignedResponse whose payload type is string.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Common
{
    public interface ISignedResponseParser
    {
        SignedResponse<string> Parse(string response);
    }
}
