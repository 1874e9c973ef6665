/*
 * Plays the mission-complete sequence for a dice minigame step. It hides the dice and runs an
 * overridable pre-popup hook, then builds a popup showing behavior that carries the goal id, the
 * reward skins and an optional share toggle. A Flow is then given, in order: showing the popup,
 * passing the processed reward ids to the rewards handler, posting the feed item if sharing was
 * ticked, the post-popup hook, and firing RewardsCollected. The token is checked after each early
 * await, so a step cancelled at that point returns before any popup is built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Dice.Common.Actions.CollectMissionRewards
{
    internal class CollectMissionRewardsActionHandler : ICollectMissionRewardsActionHandler
    {
        /// <summary>
        /// Called anew on each HandleAsync, so every popup is configured through its own call to
        /// the factory.
        /// </summary>
        private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactory;
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IDiceMinigameDataFacade _facade;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly AuthenticatedSession _authenticatedSession;
        
        public CollectMissionRewardsActionHandler(Func<DiceShowingBehaviorFactory> showingBehaviourFactory, DiceEventAggregator eventAggregator,
            IDiceMinigameDataFacade facade, IDicePathResolver dicePathResolver, IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler, IFeedpostSharingCommand feedpostSharingCommand, IMusicCoordinator musicCoordinator,
            AuthenticatedSession authenticatedSession)
        {
            _facade = facade;
            _showingBehaviourFactory = showingBehaviourFactory;
            _eventAggregator = eventAggregator;
            _dicePathResolver = dicePathResolver;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _feedpostSharingCommand = feedpostSharingCommand;
            _musicCoordinator = musicCoordinator;
            _authenticatedSession = authenticatedSession;
        }

        public async Task HandleAsync(CollectMissionRewardsStepActionModel actionModel, IMinigameView minigameView, ControllerBase controller,
            IViewContext viewContext, CancellationToken token)
        {
            // The token is checked after each of these awaits, so a step cancelled while the dice
            // hide or while the hook runs shows nothing.
            await _eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
                return;

            await BeforePopupShowAsync(minigameView);
            
            if (token.IsCancellationRequested)
                return;

            // Written only by the showing behavior's sharing callback; it stays false unless that
            // callback reports true.
            var sharingChecked = false;
            // Sharing is offered only when the session supports it and a feed post exists. For
            // example, a supporting session with an empty Feedpost gives false, so the toggle is
            // disabled and the share step below is skipped whatever the player does.
            var isSharingEnabled = _authenticatedSession.SupportsSharing  && !actionModel.Feedpost.IsEmpty;

            IShowingBehavior showingBehavior = _showingBehaviourFactory()
                .WithGoalId(actionModel.GoalId)
                .WithSharing(v => sharingChecked = v, isSharingEnabled)
                .WithRewards(actionModel.RewardSkins, token)
                .WithFade(null)
                .Create();

            // Shared by the popup and the rewards handler, and disposed when HandleAsync returns.
            using var childContext = viewContext.CreateChild();

            var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);
            
            await new Flow(token, "Show mission complete popup")
                .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<IMissionCompletePopupView, Monosyne.Unit>(
                    _dicePathResolver.ResolveMissionCompletePopupViewPath(_facade.ThemeName), childContext, token, null, showingBehavior, OverlaySettings.SpinnerOverlay))
                .WithTask(() => HandleRewardsAsync(rewardIds, controller, childContext))
                .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, actionModel.Feedpost), () => isSharingEnabled && sharingChecked)
                .WithTask(() => AfterPopupShowAsync(minigameView))
                .WithVoid(() => _eventAggregator.RewardsCollected.Fire())
                .Run();

        }
        
        /// <summary>
        /// Hook for subclasses, run after the dice are hidden and before the showing behavior is
        /// built; the base does nothing.
        /// </summary>
        protected virtual Task BeforePopupShowAsync(IMinigameView minigameView)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hook for subclasses, run as a Flow step after the share step; the base does nothing.
        /// </summary>
        protected virtual Task AfterPopupShowAsync(IMinigameView minigameView)
        {
            return Task.CompletedTask;
        }

        private async Task HandleRewardsAsync(long[] rewardIds, ControllerBase controller, IViewContext viewContext)
        {
            // The music registration lives exactly as long as the rewards handling; the using
            // disposes it when the handler task ends, also if it throws.
            using var _ = _musicCoordinator.RegisterUncontrolledPlayback();

            await _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, viewContext);
        }
    }
}
