/*
 * Asynchronously handles the pending slots rewards of a city under a controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Slots
{
    public interface IHandlePendingSlotsRewardsCommand
    {
        Task ExecuteAsync(ControllerBase controller, int cityId);
    }
}
