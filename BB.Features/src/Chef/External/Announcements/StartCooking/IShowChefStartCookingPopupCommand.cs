/*
 * Shows the start-cooking popup for the given rewards in the chosen mode and view context, and
 * returns an OperationResult that wraps a ChefStartCookingCommandResult. AfterRoundIngredients has
 * the same value as GoToLobby, so both select the same mode.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Chef.External.Announcements.StartCooking
{
    public interface IShowChefStartCookingPopupCommand
    {
        Task<OperationResult<ChefStartCookingCommandResult>> ExecuteAsync(
            IEnumerable<RewardModel> rewards,
            ChefStartCookingPopupMode mode,
            IViewContext viewContext,
            CancellationToken cancellationToken);
    }
}
