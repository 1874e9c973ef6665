/*
 * Body for the write call: the base request's session id plus the new accepted value.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.VideoAds.Ccpa.Communication.Dto
{
    internal class SetCcpaPrivacyPolicyInfoRequest : AuthenticatedRequestBase
    {
        public bool accepted;
    }
}
