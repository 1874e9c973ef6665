/*
 * Request body for completing the adverts tutorial, carrying the placement name.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.VideoAds.Communication.Dto
{
    public class TutorialImpressionRequestDto : AuthenticatedRequestBase
    {
        public string placement;
    }
}
