/*
 * Declares async creation of a slots reward view for one reward model, bundle id and Htg flag. The
 * view comes back inside an IOperationResult and the call can be cancelled by token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using Core;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common
{
    internal interface ISlotsMiniGameRewardsViewFactory
    {
        Task<IOperationResult<ISlotsMiniGameRewardsViewBase>> CreateAsync(RewardModel reward, string bundleId,
            bool isHtgReward, CancellationToken token);
    }
}
