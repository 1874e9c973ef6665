/*
 * Deserializes a JSON string as a signed server payload and returns payload.data.redirectLink. A
 * missing payload or data object raises a NullReferenceException. Malformed JSON surfaces as a
 * Json.NET exception.
 */
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication
{
    public class NonVipUserRedirectUriProvider : INonVipUserRedirectUriProvider
    {
        public string GetNonVipUserRedirectUri(string redirectResponse)
        {
            var restrictedRedirectResponse = (SignedResponse<ServerPayload<NonVipUserRedirectData>>) JsonConvert.DeserializeObject(redirectResponse, typeof(SignedResponse<ServerPayload<NonVipUserRedirectData>>));
            return restrictedRedirectResponse.payload.data.redirectLink;
        }

        private sealed class NonVipUserRedirectData
        {
            public string redirectLink;
        }
    }
}
