/*
 * Opens the propose-to-buy wheel for a controller, tagged with a source feature id.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Commands
{
    public interface IOpenProposeToBuyWheelCommand
    {
        Task ExecuteAsync(ControllerBase controller, string sourceFeatureId);
    }
}
