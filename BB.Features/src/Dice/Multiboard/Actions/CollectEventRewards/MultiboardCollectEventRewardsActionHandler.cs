/*
 * Plays the event-completion sequence of the multiboard minigame. It first hides the dice and
 * stops if the token is already cancelled. It then builds two showing behaviours: one for the
 * event-complete popup, with credits animation, sharing and rewards, and a plain one for the
 * recomplete popup. A Flow covered by a fade overlay then shows the popup, hands out the rewards,
 * optionally shares the feed post, shows the recomplete popup, changes the dashboard mission and
 * starts the change-board fade. The sharing choice travels from the popup to the flow's condition
 * through the local sharingChecked.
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

namespace BB.Features.Dice.Multiboard.Actions.CollectEventRewards
{
    internal class MultiboardCollectEventRewardsActionHandler : IMultiboardCollectEventRewardsActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactory;
        private readonly IDiceMinigameDataFacade _facade;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        public MultiboardCollectEventRewardsActionHandler(
            DiceEventAggregator eventAggregator,
            Func<DiceShowingBehaviorFactory> showingBehaviourFactory,
            IDiceMinigameDataFacade facade,
            IDicePathResolver dicePathResolver,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler,
            IMusicCoordinator musicCoordinator,
            IOverlayFactory overlayFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            AuthenticatedSession authenticatedSession)
        {
            _eventAggregator = eventAggregator;
            _showingBehaviourFactory = showingBehaviourFactory;
            _facade = facade;
            _dicePathResolver = dicePathResolver;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _musicCoordinator = musicCoordinator;
            _overlayFactory = overlayFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _authenticatedSession = authenticatedSession;
        }

        public async Task HandleAsync(CollectEventRewardsStepActionModel actionModel, IMultiboardMinigameView minigameView, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // Dice are hidden before any check, so a cancelled token returns with the dice already
            // hidden.
            await _eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Set by the popup's sharing callback. It starts false, so sharing happens only if the
            // popup reports true.
            bool sharingChecked = false;
            // Sharing is offered only when the session supports it and the action carries a
            // non-empty feed post.
            var isSharingEnabled = _authenticatedSession.SupportsSharing && !actionModel.Feedpost.IsEmpty;

            var uiConfig = (MultiboardUiConfig)_facade.UiConfig;
            // Only the first reward skin decides whether credits animate and by what amount. Any
            // further skins reach the popup only through WithRewards.
            var firstRewardSkinItem = actionModel.RewardSkins.FirstOrDefault();
            var isAnimateCredits = firstRewardSkinItem.Type == BB.Features.Models.Rewards.RewardType.Credits;

            var eventShowingBehavior = _showingBehaviourFactory()
                .WithCreditsAnimation((int)firstRewardSkinItem.Amount, uiConfig.CreditsIncreaseDurationMs, uiConfig.DelayBeforeCreditsIncreaseMs, isAnimateCredits, token)
                .WithSharing(v => sharingChecked = v, isSharingEnabled)
                .WithRewards(actionModel.RewardSkins, token)
                .Create();

            // A behaviour with no options, used for the recomplete popup.
            var recompleteShowingBehavior = _showingBehaviourFactory().Create();

            // The fade overlay and the child context are disposed when these using blocks end,
            // after the whole Flow has finished or thrown. Every popup in the Flow is shown with
            // NoOverlay, so this fade is the only overlay.
            using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
            {
                using (var childContext = viewContext.CreateChild())
                {
                    // The reward ids are taken from ProcessedRewards before the Flow starts and
                    // passed to the rewards step.
                    var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);

                    // The sharing step's condition is a closure over sharingChecked, so it sees a
                    // value set by the event popup's sharing callback, as long as the condition is
                    // invoked after that callback. The dashboard mission change and the
                    // change-board fade come last, and the fade is left for the change-board step
                    // to hide.
                    await new Flow(token, "Show event complete popup")
                        .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<IMultiboardEventCompletePopupView, Unit>(
                            _dicePathResolver.ResolveEventCompletePopupViewPath(_facade.ThemeName),
                            childContext, token, showingBehavior: eventShowingBehavior, overlaySettings: OverlaySettings.NoOverlay))
                        .WithTask(() => HandleRewardsAsync(rewardIds, controller, childContext))
                        .WithTask(() => _feedpostSharingCommand.ExecuteAsync(controller, actionModel.Feedpost), () => isSharingEnabled && sharingChecked)
                        .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<IMultiboardEventRecompletePopupView, Unit>(_dicePathResolver.ResolveEventRecompletePopupViewPath(_facade.ThemeName),
                            childContext, token, showingBehavior: recompleteShowingBehavior, overlaySettings: OverlaySettings.NoOverlay))
                        .WithVoid(() => minigameView.Dashboard.ChangeMission())
                        .WithTask(minigameView.ShowChangeBoardFadeAsync)
                        .Run();
                }
            }
        }

        /// <summary>
        /// The uncontrolled-playback registration covers the entire rewards handling. Disposing it
        /// ends the registration even when the handler throws.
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
