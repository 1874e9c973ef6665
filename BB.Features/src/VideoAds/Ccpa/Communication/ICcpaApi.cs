/*
 * Internal API that fetches the CCPA privacy policy info response and sends the accepted flag,
 * with its reply typed only as object.
 */
using System.Threading.Tasks;

using BB.Features.VideoAds.Ccpa.Communication.Dto;

namespace BB.Features.VideoAds.Ccpa.Communication
{
    internal interface ICcpaApi
    {
        Task<GetCcpaPrivacyPolicyInfoResponse> GetCcpaPrivacyPolicyInfoAsync();
        Task<object> SetCcpaPrivacyPolicyInfoAsync(bool accepted);
    }
}
