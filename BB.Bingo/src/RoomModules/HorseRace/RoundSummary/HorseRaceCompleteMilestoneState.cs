/*
 * Plays the round-summary step for completed horse-race milestones. On entry it loads a milestones
 * container view into the frame. It then walks the milestone reward models in list order, putting
 * in a new tier view whenever the tier changes, and runs one show, fly-rewards and hide sequence
 * for each milestone before exiting. The container (_modView) is created once per entry. The tier
 * view (_milestoneView) is replaced on each tier change, and it is the view that every later
 * milestone sequence animates. If either view load is cancelled, the state ends through DoFinish
 * instead of DoExit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary
{
    internal class HorseRaceCompleteMilestoneState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IHorseRaceViewsFactory _horseRaceViewsFactory;
        private readonly IHorseRaceAnimator _horseRaceAnimator;

        /// <summary>
        /// Assigned once per entry in OnEnteringAsync. Every reward fly-out animation receives it
        /// as its target container.
        /// </summary>
        private IHorseRaceSummaryMilestonesContainerView _modView;
        /// <summary>
        /// Holds the tier view most recently placed into _modView. ShowCompleteMilestoneAsync reads
        /// it, so it must be set by SetTierViewAsync before the first milestone is shown.
        /// </summary>
        private IHorseRaceSummaryMilestonesView _milestoneView;
        
        public HorseRaceCompleteMilestoneState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IHorseRaceViewsFactory horseRaceViewsFactory,
            IHorseRaceAnimator horseRaceAnimator) :
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _horseRaceViewsFactory = horseRaceViewsFactory;
            _horseRaceAnimator = horseRaceAnimator;
        }

        /// <summary>
        /// The factory passes 47 here, one above the 46 it gives the progress state.
        /// </summary>
        public override int Order => _parameters.Order;
        
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var modViewResult = await _horseRaceViewsFactory.CreateSummaryMilestonesContainerViewAsync(CancellationToken);
            
            // A cancelled load leaves no container to show milestones in. The state finishes at
            // once, and neither the milestone loop nor DoExit runs.
            if (modViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = modViewResult.Result;
            // The frame must hold the container before the tier views are added into it by
            // ReplaceTierView.
            StateView.SetView(_modView);
            StateView.Static();

            await ShowMilestonesAsync();
            
            // Reached after every milestone has played, or earlier once cancellation stops the
            // loop.
            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // The frame is hidden before the base exit logic runs, so it disappears while the
            // state is still active.
            await StateView.HideAsync();

            await base.OnExitingAsync();
        }
        
        private async Task ShowMilestonesAsync()
        {
            // Tracks the last tier that got a view. Consecutive models with the same Tier share
            // one view: tiers 1, 1, 2 create two views, while 1, 2, 1 create three, so list order
            // matters.
            var currentTier = 0;

            foreach (var milestoneRewardModel in _parameters.MilestoneRewardModels)
            {
                if (currentTier != milestoneRewardModel.Tier)
                {
                    currentTier = milestoneRewardModel.Tier;

                    await SetTierViewAsync(currentTier);
                    
                    // Checked after each await so a cancellation stops the loop before another
                    // view is created or another milestone is animated.
                    if (CancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // A Finish milestone is shown by race place rather than by milestone type.
                var isFinishMilestone = milestoneRewardModel.Type == HorseRaceMilestoneType.Finish;
                
                await ShowCompleteMilestoneAsync(milestoneRewardModel, isFinishMilestone);
                
                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }
        
        private async Task SetTierViewAsync(int tier)
        {
            var milestoneViewResult = await _horseRaceViewsFactory.CreateSummaryMilestonesViewAsync(tier, CancellationToken);
            
            // A cancelled load finishes the state and leaves _milestoneView unchanged. The
            // caller's token check then ends the loop.
            if (milestoneViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _milestoneView = milestoneViewResult.Result;
            // The container disposes the previous tier view and gives the new one the current time
            // scale.
            _modView.ReplaceTierView(_milestoneView);
        }

        private Task ShowCompleteMilestoneAsync([NotNull] HorseRaceSummaryMilestoneRewardModel milestone, bool isFinishMilestone)
        {
            // The lambdas below capture this variable, not its value. The later WithTask(() =>
            // showMilestoneTask) therefore reads the task assigned inside the earlier step, not
            // the initial null.
            Task showMilestoneTask = null;
            // Built up front from delegates that add and remove a handler on the tier view's
            // ShowRewardsRequested event, tied to the state's cancellation token.
            var waitRewardsRequestedEventTask = TaskUtils.FromEventSafe(_ => _milestoneView.ShowRewardsRequested += _, _ => _milestoneView.ShowRewardsRequested -= _, CancellationToken);
            
            var flow = new Flow(CancellationToken, "ShowCompleteMilestoneAsync");

            // Finish takes its own path because SetCompletedMilestoneType throws for every type
            // except Skip, Reroll and Choice.
            if (isFinishMilestone)
            {
                flow.WithVoid(() =>
                {
                    showMilestoneTask = _milestoneView.ShowFinishTierAsync(milestone.Place);
                });
            }
            else
            {
                flow.WithVoid(() =>
                    {
                        // This must come before the show call, because the view builds its state
                        // name from the stored type value.
                        _milestoneView.SetCompletedMilestoneType(milestone.Type);
                    })
                    .WithVoid(() =>
                    {
                        // The show animation is started and stored but not awaited here, so the
                        // reward steps below can begin while it plays. It is awaited in the flow's
                        // final await step.
                        showMilestoneTask = _milestoneView.ShowCompleteMilestoneAsync();
                    });
            }

            // Steps are added in this order: wait for the view's showRewards signal, fly general
            // rewards, fly additional rewards, then await the show animation. The general-reward
            // call is passed the flag GeneralRewards.Count > 0, and the additional-reward call is
            // passed WithAdditionalRewards.
            flow.WithTask(() => waitRewardsRequestedEventTask)
                .WithTask(() => _horseRaceAnimator.FlySummaryGeneralRewardsAsync(milestone.GeneralRewards, _parameters.Config,
                        _modView, View, RoundSummaryContext, FramePulse, CancellationToken),
                    milestone.GeneralRewards.Count > 0)
                .WithTask(() => _horseRaceAnimator.FlySummaryAdditionalRewardsAsync(milestone.AdditionalRewards, _parameters.Config,
                        _modView, View, RoundSummaryContext, FramePulse, CancellationToken),
                    milestone.WithAdditionalRewards)
                .WithTask(() => showMilestoneTask);

            // The hide step mirrors the show branch: a finish tier hides by the same place it was
            // shown with.
            if (isFinishMilestone)
            {
                flow.WithTask(() => _milestoneView.HideFinishTierAsync(milestone.Place)); 
            }
            else
            {
                flow.WithTask(_milestoneView.HideCompleteMilestoneAsync);
            }

            // Returns the flow's task, and ShowMilestonesAsync awaits it before checking for
            // cancellation.
            return flow.Run();
        }
        
        /// <summary>
        /// Carries the ordered milestone models and the race config for this state, and passes the
        /// claimed rewards to the base parameters.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int Order;
            public readonly IReadOnlyList<HorseRaceSummaryMilestoneRewardModel> MilestoneRewardModels;
            public readonly HorseRaceConfig Config;
            
            public Parameters(int order, IReadOnlyCollection<RewardModel> rewards,
                IReadOnlyList<HorseRaceSummaryMilestoneRewardModel> milestoneRewardModels,
                HorseRaceConfig config) : base(rewards)
            {
                Order = order;
                MilestoneRewardModels = milestoneRewardModels;
                Config = config;
            }
        }
    }
}
