/*
 * Loads each game view for a theme asynchronously and returns it inside an operation result. All
 * seven methods take a cancellation token; only the game popup and the round-complete popup also
 * take a view context.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Popups;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Controllers;
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Resources
{
    internal interface IPickCrabGameViewFactory
    {
        Task<IOperationResult<IPickCrabGamePopupView>> CreateGamePopupViewAsync(string themeName, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// The rewards are passed in at creation, so each jackpot popup is built for one given set
        /// of rewards.
        /// </summary>
        Task<IOperationResult<IPickCrabGameJackpotPopupView>> CreateJackpotPopupViewAsync(string themeName, RewardModel[] rewards, CancellationToken token);

        /// <summary>
        /// Also takes the round number, the completed parts as a flag set such as Round | Level,
        /// and the rewards to show.
        /// </summary>
        Task<IOperationResult<IPickCrabRoundCompletePopupView>> CreateRoundCompletePopupViewAsync(string themeName, int roundNumber, PickCrabCompletedPart completedPart, RewardModel[] rewards, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IPickCrabFlyMultipleRewardsView>> CreateFlyMultipleCreditsViewAsync(string themeName, CancellationToken token);

        /// <summary>
        /// Returns the same view interface as the credits fly-out; the power-up type name selects
        /// the asset.
        /// </summary>
        Task<IOperationResult<IPickCrabFlyMultipleRewardsView>> CreateFlyMultiplePowerupsViewAsync(string themeName, string powerUpTypeName, CancellationToken token);

        Task<IOperationResult<IPickCrabFlyProgressSymbolView>> CreateFlyProgressSymbolViewAsync(string themeName, RewardModel reward, CancellationToken token);

        Task<IOperationResult<IPickCrabBalloonsActivatedPopupView>> CreateBalloonsActivatedPopupViewAsync(string themeName, CancellationToken token);
    }
}
