/*
 * Shows the milestone rewards popup with the same steps as the event-complete popup. The views
 * factory builds a view from the milestone's reward skins, a cancelled build or token ends the
 * command, and the shared popup command shows the view. The difference is the showing behavior,
 * which is built inline. The popup scales in on show and scales back on hide. The fade rises from
 * 0 to 0.8 and then returns to 0. The view is disposed when the show completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Factories;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Monosyne;

namespace BB.Features.Pvp.Lobby
{
    internal class PvpShowMilestoneRewardsPopupCommand : IPvpShowMilestoneRewardsPopupCommand
    {
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpLobbyViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public PvpShowMilestoneRewardsPopupCommand(
            Func<PvpShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IPvpLobbyViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand)
        {
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
        }
        
        public async Task ExecuteAsync(
            PvpCompletedMilestoneModel completedMilestone,
            IViewContext viewContext,
            CancellationToken token)
        {
            var rewardsPopupOperationResult =
                await _viewsFactory.CreateMilestoneRewardsPopupViewAsync(completedMilestone.RewardSkins, token);

            // Both checks are needed because the token can be cancelled after the factory has
            // handed back a finished result.
            if (rewardsPopupOperationResult.IsCancelled || token.IsCancellationRequested)
            {
                // This branch never reads Result and exits before the using, so this call is the
                // only place a built view gets released.
                rewardsPopupOperationResult.DisposeIfCompleted();
                return;
            }

            // The view is disposed at method exit, after the awaited show has finished.
            using var rewardsPopup = rewardsPopupOperationResult.Result;

            // The custom setup runs after the defaults, so the values assigned in the lambda
            // replace the default ones.
            var showingBehavior = _showingBehaviorFactoryFunc()
                .SetupDefaultSettings()
                .Setup(behavior =>
                {
                    // Show scales the view to its destination, and hide scales it back to its
                    // origin.
                    behavior.ShowOptions = ShowingBehaviorOptions.AnimateTransformScaleToDestination;
                    behavior.HideOptions = ShowingBehaviorOptions.AnimateTransformScaleToOrigin;

                    // The fade-in stops at 0.8 rather than 1.0. The fade-out starts from that same
                    // 0.8, so the two animations meet without a jump.
                    behavior.FadeInSettings = new FadeAnimationSettings(
                        duration: 500f,
                        fadeFrom: 0.0f,
                        fadeTo: 0.8f);

                    // This mirrors the fade-in with the same duration of 500 and the same 0.8
                    // level.
                    behavior.FadeOutSettings = new FadeAnimationSettings(
                        duration: 500f,
                        fadeFrom: 0.8f,
                        fadeTo: 0.0f);
                })
                .Create();

            await _showPopupCommand.ShowPopupAsync<Unit>(rewardsPopup, viewContext, token, showingBehavior);
        }
    }
}
