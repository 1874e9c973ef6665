/*
 * Extracts a payload string from a response, with a start index that defaults to 0.
 */
namespace BB.Features.Communication.Common
{
    public interface IResponsePayloadProvider
    {
        string GetPayload(string response, int startIndex = 0);
    }
}
