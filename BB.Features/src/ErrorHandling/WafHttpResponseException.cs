/*
 * API response exception with an empty message that carries the support ID of a WAF rejection.
 */
using ApiCommunication.Exceptions;

namespace BB.Features.ErrorHandling
{
    public class WafHttpResponseException : ApiResponseException
    {
        public readonly string SupportId;

        public WafHttpResponseException(string supportId, string uri) : base(string.Empty, uri)
        {
            SupportId = supportId;
        }
    }
}
