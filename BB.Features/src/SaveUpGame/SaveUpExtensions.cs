/*
 * Helpers for save-up code. One checks a response status for success. The other passes a reward
 * list to the rewards handler with the save-up handler settings.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SaveUpGame.Common.Dto;
using BB.Utils;

namespace BB.Features.SaveUpGame
{
    internal static class SaveUpExtensions
    {
        /// <summary>
        /// Only the Success status counts; every other status returns false.
        /// </summary>
        public static bool IsSuccess(this SaveUpResponseDto dto)
        {
            return dto.status == SaveUpGameStatus.Success;
        }

        public static async Task HandleSaveUpRewardsAsync(this IRewardsHandler rewardsHandler, ControllerBase controller, RewardModel[] rewards)
        {
            // The child view context exists only for this handling call. It is disposed when
            // handling finishes or throws.
            using (var childContext = controller.ViewContext.CreateChild())
            {
                await rewardsHandler.HandleAsync(
                    controller,
                    rewards.SelectArray(r => r.Id),
                    RewardsHandlerSettings.SaveUpRewardsHandlerSettings,
                    childContext);
            }
        }
    }
}
