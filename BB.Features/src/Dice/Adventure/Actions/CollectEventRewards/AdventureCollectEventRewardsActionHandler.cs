/*
 * Runs the event completion sequence for the adventure minigame under a fade overlay. It adds
 * steps to a Flow in this order: the event complete popup with optional sharing and reward skins,
 * handing the processed rewards to the rewards handler, an optional feed post share, then the
 * recomplete popup. The popups and rewards use a child view context. Both the child context and
 * the overlay are disposed when the flow ends or throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Popups;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Dice.Adventure.Actions.CollectEventRewards
{
    internal class AdventureCollectEventRewardsActionHandler : IAdventureCollectEventRewardsActionHandler
    {
        private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IAdventureMinigameContext _context;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly AuthenticatedSession _authenticatedSession;

        public AdventureCollectEventRewardsActionHandler(
            Func<DiceShowingBehaviorFactory> showingBehaviourFactory,
            IOverlayFactory overlayFactory,
            IAdventureMinigameContext context,
            IDicePathResolver dicePathResolver,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler,
            IFeedpostSharingCommand feedpostSharingCommand,
            IMusicCoordinator musicCoordinator,
            AuthenticatedSession authenticatedSession
        )
        {
            _showingBehaviourFactory = showingBehaviourFactory;
            _overlayFactory = overlayFactory;
            _context = context;
            _dicePathResolver = dicePathResolver;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _feedpostSharingCommand = feedpostSharingCommand;
            _musicCoordinator = musicCoordinator;
            _authenticatedSession = authenticatedSession;
        }

        public async Task HandleAsync(CollectEventRewardsStepActionModel actionModel, IAdventureMinigameView minigameView,
            ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The sharing callback sets this flag, and the share condition reads it as a lambda
            // when evaluated, so it holds what was chosen in the popup.
            var sharingChecked = false;
            // Sharing is offered only when the session supports it and the feed post is not empty.
            var isSharingEnabled = _authenticatedSession.SupportsSharing && !actionModel.Feedpost.IsEmpty;
            // Cancellation is checked before any showing behavior is built or the overlay is
            // shown.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The factory delegate is called once per popup, so the two popups get separate
            // behaviors. Only the first behavior gets sharing and rewards; the recomplete behavior
            // gets neither.
            var eventPopupShowingBehavior = _showingBehaviourFactory()
                .WithSharing(v => sharingChecked = v, isSharingEnabled)
                .WithRewards(actionModel.RewardSkins, token)
                .Create();

            IShowingBehavior recompletePopupShowingBehavior = _showingBehaviourFactory().Create();

            using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
            using (var childContext = viewContext.CreateChild())
            {
                // The share step is skipped unless sharing is both enabled and checked. The event
                // complete popup uses the spinner overlay, and the recomplete popup uses no
                // overlay.
                await new Flow(token, "Show event complete popup")
                    .WithTask(
                        () => _showPopupCommand
                            .CreateAndShowPopupAsync<IAdventureEventCompletePopupView, Unit>(
                                _dicePathResolver.ResolveEventCompletePopupViewPath(
                                    _context.ThemeName), childContext, token,
                                showingBehavior: eventPopupShowingBehavior,
                                overlaySettings: OverlaySettings.SpinnerOverlay)
                    )
                    .WithTask(() => HandleRewardsAsync(actionModel, controller, childContext))
                    .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, actionModel.Feedpost),
                        () => isSharingEnabled && sharingChecked)
                    .WithTask(
                        () => _showPopupCommand
                            .CreateAndShowPopupAsync<IAdventureEventRecompletePopupView, Unit>(
                                _dicePathResolver.ResolveEventRecompletePopupViewPath(
                                    _context.ThemeName), childContext, token,
                                showingBehavior: recompletePopupShowingBehavior,
                                overlaySettings: OverlaySettings.NoOverlay)
                    )
                    .Run();
            }
        }

        private Task HandleRewardsAsync(CollectEventRewardsStepActionModel actionModel, ControllerBase controller,
            IViewContext childContext)
        {
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                // Only the ids of ProcessedRewards go to the handler, using the save-up settings.
                // The RewardSkins shown in the popup come separately from the action model.
                var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);
                return _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings,
                    childContext);
            }
        }
    }
}
