/*
 * Request body sent when an advert starts playing: the authenticated base request plus its
 * placement.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.VideoAds.Communication.Dto
{
    internal class StartPlayingVideoAdsInstrumentationRequest : AuthenticatedRequestBase
    {
        public string placement;
    }
}
