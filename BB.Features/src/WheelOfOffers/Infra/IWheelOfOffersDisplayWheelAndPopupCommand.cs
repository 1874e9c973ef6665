/*
 * Shows the wheel and its popup for a city under a parent controller and returns result
 * parameters.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.WheelOfOffers.Infra
{
    public interface IWheelOfOffersDisplayWheelAndPopupCommand
    {
        Task<WheelOfOfferResultParams> ExecuteAsync(ControllerBase parent, int cityId, IViewContext viewContext = null);
    }
}
