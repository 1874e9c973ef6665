/*
 * Command that shows the wheel of offers for a city under a parent controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.WheelOfOffers.Infra
{
    public interface IWheelOfOffersShowCommand
    {
        Task ExecuteAsync(ControllerBase parent, int cityId, IViewContext viewContext);
    }
}
