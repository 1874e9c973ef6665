/*
 * Runs the bingo-progressive step of the round summary. On entry it builds the summary view, fills
 * in the bingo count, points and promo state, shows the frame, plays one animated bar segment per
 * milestone progress, and then exits. ShowProgressAsync queues every step onto a single Flow
 * before running it. Each segment sets up its milestone item views and fills the bar over a time
 * scaled to its share of the bar. A segment that completed a milestone then shows its reward,
 * empties the bar and may show a promo reward. Steps check CancellationToken after their awaits
 * and return early, and all of them share _modView once OnEnteringAsync has set it.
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
using BB.Bingo.RoomModules.BingoProgressive.Common;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Actions;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundSummary
{
    internal class BingoProgressiveState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Time in ms to fill a bar from 0 to Max; each segment's duration is this value scaled by
        /// Total / Max.
        /// </summary>
        private const int EmptyBarFillsInMs = 1000;

        private readonly Parameters _parameters;

        private readonly IBingoProgressiveViewsFactory _bingoProgressiveViewsFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _roundSummaryRewardsAnimationsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Assigned in OnEnteringAsync and used by every later step, so the progress methods must
        /// only run after it is set.
        /// </summary>
        private IBingoProgressiveSummaryView _modView;

        public BingoProgressiveState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            
            IBingoProgressiveViewsFactory bingoProgressiveViewsFactory,
            IRoundSummaryRewardsAnimationsFactory roundSummaryRewardsAnimationsFactory,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider
        )
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;

            _bingoProgressiveViewsFactory = bingoProgressiveViewsFactory;
            _roundSummaryRewardsAnimationsFactory = roundSummaryRewardsAnimationsFactory;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            // Takes the sound player the provider returns for the BingoProgressive modifier; it
            // plays the bar-fill sound.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.BingoProgressive);
        }

        public override int Order => 33;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var summaryViewRes = await _bingoProgressiveViewsFactory.CreateBingoProgressiveSummaryViewAsync(CancellationToken);
            // If creating the view is cancelled there is nothing to show, so the state finishes at
            // once through DoFinish instead of the DoExit path.
            if (summaryViewRes.IsCancelled)
            {
                DoFinish();
                return;
            }
            _modView = summaryViewRes.Result;
            _modView.SetBingosAmount(_parameters.WonBingos);
            _modView.SetPointsAmount(_parameters.TotalFromRoundProgress);
            _modView.SetPromoState(_parameters.IsPromoActive);
            // The mod view is both the frame content and the fly-reward container handed to
            // StateView.
            StateView.SetView(_modView);
            StateView.SetFlyRewardContainer(_modView);

            await StateView.ShowAsync();

            // Progress is skipped when cancellation happened during ShowAsync, but DoExit is
            // reached either way.
            if (!CancellationToken.IsCancellationRequested)
            {
                await ShowProgressAsync();
            }

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }

        private Task ShowProgressAsync()
        {
            // The lambdas below capture this variable rather than its value, so
            // ShowProgressBarAsync reads it when its step runs: a bar whose step runs after a
            // completed milestone's reset step gets the extra-progress look.
            var gotExtraProgress = false;
            var flow = new Flow(CancellationToken, nameof(BingoProgressiveState));
            // Steps are only queued here and nothing animates until flow.Run. The foreach variable
            // is fresh on each iteration, so each lambda keeps its own progress.
            foreach (var progress in _parameters.MilestonesProgresses)
            {
                // Integer math that truncates: Total 30 of Max 120 gives 30 * 1000 / 120 = 250 ms.
                // Max must be nonzero.
                var fillingProgressTimeMs = progress.Total * EmptyBarFillsInMs / progress.Max;

                // For each segment: set up the item views and reveal the bar, play the fill sound,
                // then animate the bar to progress.To.
                flow.WithTask
                    (() => ShowProgressBarAsync(gotExtraProgress, progress))
                    .WithVoid(() =>
                    {
                        _soundPlayer.PlaySound("sound_bar_fill", false, false, false);
                    })
                    .WithTask(() => new AnimateProgressBarValueAction(_modView.ProgressBar, progress.To, fillingProgressTimeMs,
                            MathHelper.LinearFloatInterpolationDelegate)
                        .StartActionAsync(FramePulse, CancellationToken));

                // Only segments that carry a reward completed a milestone. For these the reward is
                // shown, then the bar is emptied against the same Max before the next segment.
                if (progress.IsCompleted)
                {
                    flow.WithTask(() => ShowRewardAsync(progress.Reward, progress.MilestoneType, progress.IsJackpot))
                        .WithVoid(() =>
                        {
                            gotExtraProgress = true;
                            _modView.SetProgress(0, progress.Max);
                        });

                    // The promo reward comes after the milestone reward, and only for completed
                    // segments.
                    if (progress.IsAdditionalRewardReceived)
                    {
                        flow.WithTask(() =>
                            ShowAdditionalRewardAsync(progress.AdditionalReward));
                    }
                }
            }

            return flow.Run();
        }

        /// <summary>
        /// Resets the numeric display to From of Max and rebuilds the item views. It then waits for
        /// the view's ProgressShown event, so the fill step only starts after the reveal.
        /// </summary>
        private async Task ShowProgressBarAsync(bool extraProgress, MilestoneSummaryProgress progress)
        {
            _modView.ProgressBar.Numeric.SetValues(0, progress.From, progress.Max);

            await UpdateProgressMilestoneViewsAsync(progress);

            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (extraProgress)
            {
                _modView.ShowExtraProgress();
            }
            else
            {
                _modView.ShowProgress();
            }

            await TaskUtils.FromEventSafe(e => _modView.ProgressShown += e, e => _modView.ProgressShown -= e,
                CancellationToken);
        }

        /// <summary>
        /// Builds one or two item views: the previous milestone, shown opened, as the start item
        /// when there is one, and the current milestone or the jackpot item as the end item.
        /// </summary>
        private async Task UpdateProgressMilestoneViewsAsync(MilestoneSummaryProgress progress)
        {
            _modView.ClearProgressItemsViews();
            var itemsToRequest = new List<Func<Task<IOperationResult<IMilestoneItemView>>>>();
            if (!progress.IsFirstMilestone)
            {
                itemsToRequest
                    .Add(() => LoadMilestoneItemViewAsync(progress.PreviousMilestoneType.Value, true, false));
            }

            // This is added last, so its view is Result[0] for a first milestone and Result[1]
            // otherwise; the branches below rely on that order.
            itemsToRequest.Add(() => LoadMilestoneItemViewAsync(progress.MilestoneType, false, progress.IsJackpot));
            var milestoneItemViewsRes = await TransactionsFacade.CreateAllOrDisposeAsync<IMilestoneItemView>(CancellationToken,
                itemsToRequest.ToArray());
            // On cancellation the item slots stay cleared and nothing is set.
            if (milestoneItemViewsRes.IsCancelled)
            {
                return;
            }

            if (progress.IsFirstMilestone)
            {
                _modView.SetEndProgressItemView(milestoneItemViewsRes.Result[0]);
            }
            else
            {
                _modView.SetStartProgressItemView(milestoneItemViewsRes.Result[0]);
                _modView.SetEndProgressItemView(milestoneItemViewsRes.Result[1]);
            }
        }

        /// <summary>
        /// The reward view is built off the main thread and shown in the jackpot or the milestone
        /// layout. It is then cleared while its fly animation plays.
        /// </summary>
        public async Task ShowRewardAsync(RewardModel reward, int milestoneType, bool jackpot)
        {
            _modView.ClearReward();

            var rewardViewRes = await AsyncOps.TryOnBackgroundThread(
                () => _rewardViewFactory.Create(reward, RewardDestination.RoundSummary),
                CancellationToken
            );
            if (rewardViewRes.IsCancelled)
            {
                return;
            }

            var rewardView = rewardViewRes.Result;
            var rewardDescription =
                _rewardDescriptionTextCreator.Create(reward.Type, new Options { Amount = reward.Amount, ExpirationTime = reward.Amount});
            // Jackpot rewards use their own layout; milestoneType is only used to pick the
            // milestone layout.
            if (jackpot)
            {
                _modView.SetJackpotReward(rewardView, rewardDescription);
                await _modView.ShowJackpotStateAsync();
            }
            else
            {
                _modView.SetMilestoneReward(rewardView, rewardDescription);
                await _modView.ShowMilestoneStateAsync(milestoneType);
            }

            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Animations are created for this single reward and target the summary View.
            var rewardsAnimations = await _roundSummaryRewardsAnimationsFactory.CreateAccuredFlyRewardsAnimationsAsync(new[]{reward}, View, RoundSummaryContext, CancellationToken);

            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            _modView.ClearReward();

            var actionsSequence = new Sequence(rewardsAnimations);
            await actionsSequence.StartActionAsync(FramePulse);
        }

        /// <summary>
        /// The jackpot item ignores type and opened. Other milestones get an item view of their own
        /// type, opened when it is the start (previous) item.
        /// </summary>
        private async Task<IOperationResult<IMilestoneItemView>> LoadMilestoneItemViewAsync(int type, bool opened, bool forJackpot)
        {
            if (forJackpot)
            {
                return await _bingoProgressiveViewsFactory.CreateBingoProgressiveSummaryJackpotItemViewAsync(CancellationToken);
            }

            return await _bingoProgressiveViewsFactory.CreateBingoProgressiveSummaryMilestoneItemViewAsync(type, opened, CancellationToken);
        }

        /// <summary>
        /// Shows the promo reward in its own state and clears it afterwards; no fly animation is
        /// played for it.
        /// </summary>
        private async Task ShowAdditionalRewardAsync(RewardModel reward)
        {
            var rewardViewRes = await AsyncOps.TryOnBackgroundThread(
                () => _rewardViewFactory.Create(reward, RewardDestination.RoundSummary),
                CancellationToken
            );
            if (rewardViewRes.IsCancelled)
            {
                return;
            }

            var rewardView = rewardViewRes.Result;
            _modView.SetPromoReward(rewardView);
            await _modView.ShowPromoStateAsync();
            _modView.ClearReward();
        }

        /// <summary>
        /// Built by BingoProgressiveStatesFactory. MilestonesProgresses is enumerated once, in
        /// ShowProgressAsync, in the order the segments play.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly bool IsPromoActive;
            public readonly int WonBingos;
            public readonly int TotalFromRoundProgress;
            public readonly IEnumerable<MilestoneSummaryProgress> MilestonesProgresses;

            public Parameters(
                bool isPromoActive,
                IReadOnlyCollection<RewardModel> rewardsToDispatch,
                int wonBingos,
                int totalFromRoundProgress,
                IEnumerable<MilestoneSummaryProgress> milestonesProgresses
            )
             : base(rewardsToDispatch)
            {
                IsPromoActive = isPromoActive;
                WonBingos = wonBingos;
                TotalFromRoundProgress = totalFromRoundProgress;
                MilestonesProgresses = milestonesProgresses;
            }
        }
    }
}
