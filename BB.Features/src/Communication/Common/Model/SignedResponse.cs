/*
 * Pairs a payload of any type with its signature string.
 */
namespace BB.Features.Communication.Common.Model
{
    public class SignedResponse<TPayload>
    {
        public string sig;
        public TPayload payload;
    }
}
