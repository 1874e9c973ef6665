/*
 * Declares an asynchronous command that handles an array of bingo round rewards within a
 * controller and returns a received-command result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public interface IHandleBingoRoundRewardsCommand
    {
        Task<BingoRoundReceivedCommandResult> ExecuteAsync(
            ControllerBase controller,
            RewardModel[] rewards);
    }
}
