/*
 * Carries the outcome of one wheel-of-offers session from the display command to the
 * result-processing command, together with the wheel id and the endpoints that processing needs.
 */
using BB.Features.WheelOfOffers.Views;

namespace BB.Features.WheelOfOffers.Infra
{
    public class WheelOfOfferResultParams
    {
        public static readonly WheelOfOfferResultParams None = new WheelOfOfferResultParams
        {
            WheelResult = WheelOfOffersResult.None
        };

        public WheelOfOffersResult WheelResult;
        public string AcceptEndpoint;
        public string DeclineEndpoint;
        public string SkipEndpoint;
        public int WheelId;
    }
}
