/*
 * Async command that runs on a controller with a RoundSummaryContext to show the next tier.
 */
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Controllers;

namespace BB.Bingo.Room.Round.EndFlow.Steps
{
    public interface IShowNextTierCommand
    {
        Task ExecuteAsync(ControllerBase controller, RoundSummaryContext roundSummaryContext);
    }
}
