/*
 * Runs the end-of-level flow. It shows the level complete popup, lets the player opt into sharing
 * a feed post, then shares it and hands the level rewards to the rewards handler. The steps always
 * run in that order. The cancellation token is checked after the popup and after sharing, but it
 * is not passed to the sharing or rewards calls.
 */
using BB.UI.ShowingBehavior;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.HiddenObjects.Common;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.Rewards;
using BB.Features.Utils.Showing;
using BB.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Level.Commands
{
    internal class HiddenObjectsLevelFinishCommand : IHiddenObjectsLevelFinishCommand
    {
        private readonly IHiddenObjectsViewFactory _viewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        public HiddenObjectsLevelFinishCommand(
            IHiddenObjectsViewFactory viewFactory,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IRewardsHandler rewardsHandler,
            IFeedpostSharingCommand feedpostSharingCommand,
            AuthenticatedSession authenticatedSession)
        {
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _rewardsHandler = rewardsHandler;
            _feedpostSharingCommand = feedpostSharingCommand;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Example: sharing supported, non-empty Feedpost, player ticks sharing, two reward ids:
        /// popup, then feed post shared, then both ids handled. Without the tick, the flow goes
        /// straight from the popup to the rewards.
        /// </summary>
        public async Task ExecuteAsync(
            ControllerBase controller, int themeId, FinishLevelRoundModel finishModel,
            IViewContext viewContext, CancellationToken token)
        {
            bool isSharingChecked = await ShowViewAsync(themeId, finishModel, viewContext, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (isSharingChecked)
            {
                await _feedpostSharingCommand.ExecuteAsync(controller, finishModel.Feedpost);
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Skipped for null or empty ids. Rewards are handled with
            // SaveUpNoVisualizationRewardsHandlerSettings, using the same controller and view
            // context as the popup.
            if (!finishModel.LevelRewardIds.IsNullOrEmpty())
            {
                await _rewardsHandler.HandleAsync(controller, finishModel.LevelRewardIds, RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, viewContext);
            }
        }

        private async Task<bool> ShowViewAsync(
            int themeId, FinishLevelRoundModel finishModel, IViewContext viewContext, CancellationToken token)
        {
            var creationResult = await _viewFactory.CreateLevelCompletePopupViewAsync(
                themeId,
                finishModel.CompletedParts,
                finishModel.LevelCompleteRewardViews,
                finishModel.InstantRewardViews,
                viewContext,
                token
            );

            // When creation is cancelled, a view that was still created would have no using block
            // to dispose it, so it is disposed here. Returning false means no sharing.
            if (creationResult.IsCancelled || token.IsCancellationRequested)
            {
                creationResult.DisposeIfCompleted();
                return false;
            }

            // Sharing is offered only when the session supports it and the level has a non-empty
            // feed post.
            bool isSharingEnabled = _authenticatedSession.SupportsSharing && !finishModel.Feedpost.IsEmpty;
            // The sharing callback passed to the showing behavior writes this while the popup is
            // open; it stays false if the player never changes it.
            bool isSharingChecked = false; // Default state

            // The view is disposed once ShowPopupAsync completes or throws.
            using (var view = creationResult.Result)
            {
                var showingBehavior = _showingBehaviorFactoryResolver()
                    .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                    .WithSharing(v => isSharingChecked = v, isSharingEnabled)
                    .Create();

                await _showPopupCommand.ShowPopupAsync(view, viewContext, token, showingBehavior);
            }

            // Both flags must be true, so a ticked option while sharing is disabled still yields
            // false.
            return isSharingChecked && isSharingEnabled;
        }
    }
}
