/*
 * Server reply carrying the session's stored accepted value.
 */
namespace BB.Features.VideoAds.Ccpa.Communication.Dto
{
    internal class GetCcpaPrivacyPolicyInfoResponse
    {
        public bool accepted;
    }
}
