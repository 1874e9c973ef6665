/*
 * Round-summary state that shows each claimed achievement in turn and flies its rewards. Entering
 * builds a queue from the parameters and shows the first achievement. Hiding the share buttons
 * plays that achievement's reward animations, hides the view and moves on to the next one. The
 * state exits once the queue is empty or the cancellation token fires. The share button posts the
 * current achievement's feed post, and _current links these callbacks, so the handlers depend on
 * an achievement having been shown first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Feed;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;

namespace BB.Bingo.RoomModules.Achievements.RoundSummary
{
    internal class AchievementState : RoundSummaryStateWithShare<IAchievementStateView>
    {
        private readonly Parameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;

        /// <summary>
        /// Pending achievements, taken front to back by TryShowNextAsync; _current is the one on
        /// screen, and both button handlers read it.
        /// </summary>
        private Queue<AchievementReward> _achievements;
        private AchievementReward _current;


        public AchievementState(
            Parameters parameters,
            IRoundSummaryRewardsAnimationsFactory animationFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummarySettings roundSummaryShareStateSettings) : base(parameters, uiFactory, itemsHandlers, roundSummaryShareStateSettings) {

            _parameters = parameters;
            _animationFactory = animationFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        public override int Order => 69;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // If cancellation was requested during the base entry, the state exits before building
            // the queue, so nothing is shown.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            _achievements = _parameters.Achievements.ToQueue();

            if (!await TryShowNextAsync())
            {
                DoExit();
            }
        }

        protected override async void OnButtonsHidden()
        {
            base.OnButtonsHidden();

            // Order matters: rewards fly while the achievement is still on screen, and the view
            // hides before the next achievement is shown or the state exits.
            await ShowRewardsAsync(_current.Rewards);

            await StateView.HideAsync();

            if (!await TryShowNextAsync())
            {
                DoExit();
            }
        }

        protected override async void OnShareButtonClicked()
        {
            base.OnShareButtonClicked();
            
            await ShareAchievementAsync(_current);
        }

        private Task ShareAchievementAsync(AchievementReward achievement) => _feedpostSharingCommand.ExecuteAsync(Controller, achievement.FeedpostModel);
        
        /// <summary>
        /// Returns false when the queue is empty or cancellation is requested after the view
        /// appears, and either way the callers exit. On true, the share buttons follow the base
        /// wait, and the next step comes from OnButtonsHidden.
        /// </summary>
        private async Task<bool> TryShowNextAsync()
        {
            if (_achievements.Count == 0)
                return false;

            _current = _achievements.Dequeue();

            await StateView.ShowAsync(_current.Name, _current.Id);

            if (CancellationToken.IsCancellationRequested)
                return false;

            await WaitAndShowShareButtonsAsync();

            return true;
        }

        /// <summary>
        /// Plays one fly animation per reward and awaits each before starting the next; a
        /// cancellation stops the remaining animations and skips OnRewardsCollectedAsync.
        /// </summary>
        private async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards) {

            StateView.HideAchievementItem();
            
            foreach (var reward in rewards) {
                await _animationFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext, true).StartActionAsync(FramePulse, CancellationToken);
                
                if (CancellationToken.IsCancellationRequested)
                    return;
            }

            await OnRewardsCollectedAsync();
        }

        /// <summary>
        /// Hook for subclasses that runs only after every reward animation has finished without
        /// cancellation; it does nothing here.
        /// </summary>
        protected virtual Task OnRewardsCollectedAsync() => Task.CompletedTask;

        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyCollection<AchievementReward> Achievements;

            /// <summary>
            /// The base receives the rewards of all achievements flattened into one array; for
            /// example, achievements with [coins] and [coins, credits] give three rewards.
            /// </summary>
            public Parameters(IReadOnlyCollection<AchievementReward> achievements)
                : base(achievements.SelectMany(a => a.Rewards).ToArray()) {

                Achievements = achievements;
            }
        }
    }
}
