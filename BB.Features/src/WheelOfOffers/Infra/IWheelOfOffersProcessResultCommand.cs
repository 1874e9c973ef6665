/*
 * Acts on the wheel result parameters for a controller; the view context defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.WheelOfOffers.Infra
{
    public interface IWheelOfOffersProcessResultCommand
    {
        Task ExecuteAsync(ControllerBase controller, WheelOfOfferResultParams wheelResultData, IViewContext viewContext = null);
    }
}
