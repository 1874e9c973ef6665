/*
 * Shows the event-complete popup for a completed milestone. The views factory first builds the
 * popup view from the milestone's reward skins. If that build was cancelled, or the token fired
 * meanwhile, the command stops without showing anything. Otherwise it builds a fade-in/out showing
 * behavior and passes both to the shared popup command. The popup view is disposed once that show
 * finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Factories;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;

namespace BB.Features.Pvp.Lobby
{
    internal class PvpShowEventCompletePopupCommand : IPvpShowEventCompletePopupCommand
    {
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpLobbyViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public PvpShowEventCompletePopupCommand(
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
            var eventCompletePopupOperationResult = await _viewsFactory
                .CreateEventCompletePopupViewAsync(completedMilestone.RewardSkins, token);

            // The token is checked as well as IsCancelled because cancellation can arrive after
            // the factory has already returned a result that was not cancelled.
            if (eventCompletePopupOperationResult.IsCancelled || token.IsCancellationRequested)
            {
                // Result is never taken on this path, so the using below does not run. Disposal
                // here is the only cleanup for a view that may already have been built.
                eventCompletePopupOperationResult.DisposeIfCompleted();
                return;
            }

            // With using var, the view is disposed when the method exits. That happens after the
            // awaited show completes or throws, so the view outlives the popup.
            using var eventCompletePopup = eventCompletePopupOperationResult.Result;

            // The factory is fetched from the delegate on each execution rather than held in a
            // field. Default settings are applied before the shared fade setup, so the fade setup
            // can override them.
            var showingBehavior = _showingBehaviorFactoryFunc()
                .SetupDefaultSettings()
                .Setup(PvpShowingBehaviorUtils.SetupFadeInOut)
                .Create();

            // Unit is the result type because the caller reads no value back from this popup.
            await _showPopupCommand.ShowPopupAsync<Unit>(eventCompletePopup, viewContext, token, showingBehavior);
        }
    }
}
