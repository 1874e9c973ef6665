/*
 * Plays the mission-completion sequence of the multiboard minigame, following the same path as the
 * event-rewards handler. It hides the dice and stops if cancelled. It builds a mission-complete
 * behaviour with credits animation, goal number, sharing and rewards, and a next-mission behaviour
 * carrying only a goal number. A Flow under a fade overlay then shows the mission-complete popup,
 * handles rewards, optionally shares, shows the next-mission popup, changes the dashboard mission
 * and starts the change-board fade. Unlike the event handler, the first popup uses a spinner
 * overlay.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.Features.Dice.Multiboard.Views.Popups;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using BB.Controllers;
using BB.Utils;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Monosyne;

namespace BB.Features.Dice.Multiboard.Actions.CollectMissionRewards
{
    internal class MultiboardCollectMissionRewardsActionHandler : IMultiboardCollectMissionRewardsActionHandler
    {
        private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactory;
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IDiceMinigameDataFacade _facade;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        public MultiboardCollectMissionRewardsActionHandler(
            Func<DiceShowingBehaviorFactory> showingBehaviourFactory,
            DiceEventAggregator eventAggregator,
            IDiceMinigameDataFacade facade,
            IDicePathResolver dicePathResolver,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler,
            IMusicCoordinator musicCoordinator,
            IOverlayFactory overlayFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            AuthenticatedSession authenticatedSession)
        {
            _showingBehaviourFactory = showingBehaviourFactory;
            _eventAggregator = eventAggregator;
            _facade = facade;
            _dicePathResolver = dicePathResolver;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _musicCoordinator = musicCoordinator;
            _overlayFactory = overlayFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _authenticatedSession = authenticatedSession;
        }

        public async Task HandleAsync(CollectMissionRewardsStepActionModel actionModel, IMultiboardMinigameView minigameView,
            ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // Dice are hidden before the cancellation check, so an early return still leaves them
            // hidden.
            await _eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Written by the mission popup's sharing callback and read later by the sharing step's
            // condition.
            bool sharingChecked = false;
            // Sharing requires both session support and a non-empty feed post.
            var isSharingEnabled = _authenticatedSession.SupportsSharing && !actionModel.Feedpost.IsEmpty;

            var uiConfig = (MultiboardUiConfig)_facade.UiConfig;
            // Only the first reward skin sets the credits animation's amount and whether it runs
            // at all.
            var firstRewardSkinItem = actionModel.RewardSkins.FirstOrDefault();
            var isAnimateCredits = firstRewardSkinItem.Type == BB.Features.Models.Rewards.RewardType.Credits;

            // The completed goal is passed as GoalId plus one. For example, GoalId 2 is shown as
            // 3.
            var missionShowingBehavior = _showingBehaviourFactory()
                .WithCreditsAnimation((int)firstRewardSkinItem.Amount, uiConfig.CreditsIncreaseDurationMs, uiConfig.DelayBeforeCreditsIncreaseMs, isAnimateCredits, token)
                .WithGoalId(actionModel.GoalId + 1)
                .WithSharing(v => sharingChecked = v, isSharingEnabled)
                .WithRewards(actionModel.RewardSkins, token)
                .Create();

            // CurrentMissionIndex is read here, once, before any popup shows, and passed plus one.
            // For example, index 3 becomes 4. Any change to the facade made later in the Flow does
            // not reach this behaviour.
            var nextMissionShowingBehavior = _showingBehaviourFactory()
                .WithGoalId(_facade.CurrentMissionIndex + 1)
                .Create();

            // The fade overlay and child context outlive the whole Flow and are disposed only when
            // it completes or throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
            {
                using (var childContext = viewContext.CreateChild())
                {
                    // The reward ids are extracted before the Flow runs and given to the rewards
                    // step.
                    var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);

                    // Steps are listed in order: mission popup, rewards, sharing if sharingChecked
                    // is true when its condition runs, next-mission popup, dashboard change, then
                    // the fade that the change-board step later hides.
                    await new Flow(token, "Show mission complete popup")
                        .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<IMultiboardMissionCompletePopupView, Unit>(
                            _dicePathResolver.ResolveMissionCompletePopupViewPath(_facade.ThemeName),
                            childContext, token, showingBehavior: missionShowingBehavior, overlaySettings: OverlaySettings.SpinnerOverlay))
                        .WithTask(() => HandleRewardsAsync(rewardIds, controller, childContext))
                        .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, actionModel.Feedpost), () => isSharingEnabled && sharingChecked)
                        .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<IMultiboardNextMissionPopupView, Unit>(_dicePathResolver.ResolveNextMissionPopupViewPath(_facade.ThemeName),
                            childContext, token, showingBehavior: nextMissionShowingBehavior, overlaySettings: OverlaySettings.NoOverlay))
                        .WithVoid(() => minigameView.Dashboard.ChangeMission())
                        .WithTask(minigameView.ShowChangeBoardFadeAsync)
                        .Run();
                }
            }
        }

        /// <summary>
        /// The music coordinator treats playback as uncontrolled only while the rewards handler
        /// runs. The using block releases that registration on success or on exception.
        /// </summary>
        private async Task HandleRewardsAsync(long[] rewardIds, ControllerBase controller, IViewContext viewContext)
        {
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, viewContext);
            }
        }
    }
}
