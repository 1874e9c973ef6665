/*
 * Shows a Trivia mod view inside the round-summary frame and animates the state's rewards into it.
 * On entry, the view for the state's reward event is created. If creation was cancelled, the state
 * finishes at once. Otherwise the view becomes both the frame content and the fly-reward target,
 * starts playing with a summary sound, and the state waits for its ReadyToShowRewards event. The
 * rewards are then animated one after another before the state exits. Exiting hides the frame and
 * detaches the mod view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary {
    internal class TriviaState : RoundSummaryState<IRoundSummaryFrameStateView> {
        /// <summary>
        /// Played once per reward, except for GamesTriviaNextQuestion rewards.
        /// </summary>
        private const string RewardSoundId = "sound_reward";

        private readonly Parameters _parameters;
        private readonly ITriviaModViewFactory _triviaModViewFactory;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly IRoundSummaryRewardsAnimationsFactory _rewardsAnimationsFactory;

        private ITriviaModSummaryAnimView _modView;

        public TriviaState(Parameters parameters,
                           IUiFactory uiFactory,
                           ITriviaModViewFactory triviaModViewFactory,
                           IFeatureModsSoundPlayerProvider modSoundPlayerProvider,
                           IRoundSummaryRewardsAnimationsFactory rewardsAnimationsFactory,
                           IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters, uiFactory, itemsHandlers) {
            _parameters = parameters;
            _triviaModViewFactory = triviaModViewFactory;
            _soundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.Trivia);
            _rewardsAnimationsFactory = rewardsAnimationsFactory;
        }

        public override int Order => 6;

        /// <summary>
        /// The reward event picks which mod view the factory creates. The rewards go to the base
        /// parameters and are read back as Rewards.
        /// </summary>
        internal class Parameters : RoundSummaryStateParameters {
            public readonly RewardEvent RewardsEvent;

            public Parameters(RewardEvent rewardsEvent, IReadOnlyCollection<RewardModel> rewards) : base(rewards) {
                RewardsEvent = rewardsEvent;
            }
        }

        protected override async Task OnEnteringAsync() {
            await base.OnEnteringAsync();

            var createdViewResult = await _triviaModViewFactory.CreateAsync(_parameters.RewardsEvent, CancellationToken);
            // A cancelled creation leaves _modView unassigned. The state therefore ends through
            // DoFinish rather than the DoExit used on the other paths.
            if (createdViewResult.IsCancelled) {
                DoFinish();
                return;
            }

            _modView = createdViewResult.Result;
            // The same view is registered as the target for the fly-reward animations and set as
            // the frame content.
            StateView.SetFlyRewardContainer(_modView);
            StateView.SetView(_modView);
            ShowModView();

            // The wait uses CancellationToken.None, so it is not aborted by the state's token.
            // Cancellation is checked only after the view raises ReadyToShowRewards, and it skips
            // the reward animations.
            await TaskUtils.FromEvent(e => _modView.ReadyToShowRewards += e, e => _modView.ReadyToShowRewards -= e, System.Threading.CancellationToken.None);
            if (CancellationToken.IsCancellationRequested) {
                DoExit();
                return;
            }

            await ShowRewardsAsync(_parameters.Rewards);

            DoExit();
        }

        protected override async Task OnExitingAsync() {
            // The frame hides first, the mod view is then removed from its parent, and base exit
            // logic runs last.
            await StateView.HideAsync();
            _modView.RemoveFromParent();
            await base.OnExitingAsync();
        }

        private async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards) {
            // Each animation is awaited before the next reward starts. Rewards therefore fly one
            // at a time, in collection order, each on FramePulse.
            foreach (var reward in rewards) {
                if (reward.Type != RewardType.GamesTriviaNextQuestion) {
                    _soundPlayer.PlaySound(RewardSoundId);
                }
                await _rewardsAnimationsFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext).StartActionAsync(FramePulse);
            }
        }

        private void ShowModView() {
            StateView.Static();
            _soundPlayer.PlaySound("sound_summary");
            // Not awaited: the view keeps playing while OnEnteringAsync goes on to wait for
            // ReadyToShowRewards.
            _modView.PlayAsync();
        }
    }
}
