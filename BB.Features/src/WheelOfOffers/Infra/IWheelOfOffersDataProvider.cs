/*
 * Supplies the current wheel-of-offers model through one read-only property.
 */
using BB.Features.WheelOfOffers.Models;

namespace BB.Features.WheelOfOffers.Infra
{
    public interface IWheelOfOffersDataProvider
    {
        WheelOfOffersModel WheelOfOffers { get; }
    }
}
