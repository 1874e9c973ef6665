/*
 * Builds the bingo-progressive summary state for a round, or no state when the feature is inactive
 * or the round added no progress. It claims the round's milestone rewards, orders them, and walks
 * them to split the round's progress into bar segments. There is one full segment per completed
 * milestone plus a trailing partial one, and each segment tracks the milestone it fills and the
 * one before it. The segments, the promo flag, the bingo count and the round total go into the
 * state's Parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.BingoProgressive.Common;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundSummary
{
    internal class BingoProgressiveStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IBingoProgressiveInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IBingoRoomPromosService _cityPromosService;

        private readonly Func<BingoProgressiveState.Parameters, BingoProgressiveState> _createProgressStateFunc;

        public BingoProgressiveStatesFactory(
            IBingoProgressiveInfoProvider infoProvider,
            IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IBingoRoomPromosService cityPromosService,
            Func<BingoProgressiveState.Parameters, BingoProgressiveState> createProgressStateFunc
        )
        {
            _infoProvider = infoProvider;
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _cityPromosService = cityPromosService;

            _createProgressStateFunc = createProgressStateFunc;
        }

        /// <summary>
        /// This is an iterator, so rewards are claimed only when the caller enumerates the result.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_infoProvider.IsActive)
            {
                yield break;
            }

            if (_infoProvider.RoundModel.Progress.ProgressTotalFromRound != 0)
            {
                var parameters = CreateStateParameters();
                yield return _createProgressStateFunc(parameters);
            }
        }

        private BingoProgressiveState.Parameters CreateStateParameters()
        {
            // ToList makes a list that OrderRewards can empty without touching the claimed
            // collection.
            var milestoneRewards = _roundSummaryRewardsFacade
                .ClaimModRewards(RewardEvent.BingoProgressiveCollected).ToList();
            var orderedMilestoneRewards = OrderRewards(milestoneRewards);
            var roundProgressModel = _infoProvider.RoundModel.Progress;
            var milestonesProgresses = GetMilestonesProgresses(roundProgressModel, orderedMilestoneRewards)
                .ToList();
            var isPromoActive = _cityPromosService.IsAnyPromoActiveInRound(PromoType.BingoProgressive);

            var stateParameters = new BingoProgressiveState.Parameters(isPromoActive, orderedMilestoneRewards,
                roundProgressModel.BingoCount, roundProgressModel.TotalFromRound, milestonesProgresses);
            return stateParameters;
        }

        /// <summary>
        /// Example: the start milestone has a TotalProgress of 100, 70 is already inside it, 50 is
        /// gained and there is one reward group. This yields 70→100 with a reward, leaves 50 - 30 =
        /// 20, and then yields 0→20 on the next milestone.
        /// </summary>
        private IEnumerable<MilestoneSummaryProgress> GetMilestonesProgresses(
            ProgressModel progressModel, IReadOnlyCollection<RewardModel> milestoneRewards)
        {
            var startRoundMilestone = _infoProvider.RoundModel.StartRoundMilestone;
            var previousMilestone = startRoundMilestone.Index > 0
                ? _infoProvider.InfoModel.PreviousMilestones[startRoundMilestone.Index - 1]
                : null;
            
            // Progress already made inside the start milestone, measured from where that milestone
            // begins.
            var progressFrom = progressModel.BeforeValue - startRoundMilestone.StartProgressPosition;
            var remainingProgress = progressModel.ProgressTotalFromRound;
            var isJackpotMilestone = startRoundMilestone.Index == _infoProvider.InfoModel.PreviousMilestones.Count - 1;

            List<IGrouping<int, RewardModel>> milestoneGroupedRewards
                = milestoneRewards.GroupBy(r => r.Options.MilestoneId).ToList();

            // GroupBy keeps first-appearance order, so segments follow the order from
            // OrderRewards. Each group counts as one completed milestone, but the reward shown
            // comes from the milestone model, not from the group.
            foreach (var groupedMilestoneReward in milestoneGroupedRewards)
            {
                yield return new MilestoneSummaryProgress(
                    progressFrom,
                    startRoundMilestone.TotalProgress,
                    startRoundMilestone.TotalProgress,
                    startRoundMilestone.MilestoneType,
                    previousMilestone?.MilestoneType,
                    startRoundMilestone.CurrentRewards.First(),
                    startRoundMilestone.AdditionalReward,
                    isJackpotMilestone);

                remainingProgress -= startRoundMilestone.TotalProgress - progressFrom;
                progressFrom = 0;

                int currentMilestone;
                // The group key is used as the next milestone's index. A key equal to Count is
                // past the last milestone, so it wraps to index 0 with no previous milestone.
                if (groupedMilestoneReward.Key == _infoProvider.InfoModel.PreviousMilestones.Count)
                {
                    currentMilestone = 0;
                    previousMilestone = null;
                }
                else
                {
                    currentMilestone = groupedMilestoneReward.Key;
                    previousMilestone = startRoundMilestone;
                }

                startRoundMilestone = _infoProvider.InfoModel.PreviousMilestones[currentMilestone];
                isJackpotMilestone = startRoundMilestone.Index == _infoProvider.InfoModel.PreviousMilestones.Count - 1;
            }

            // When the completions used up all the gained progress, no trailing segment is added.
            if (!(remainingProgress > 0))
            {
                yield break;
            }

            // The partial segment starts at 0 after any completion, adds what is left, and carries
            // no reward, so it does not count as completed.
            yield return new MilestoneSummaryProgress(progressFrom, progressFrom + remainingProgress,
                startRoundMilestone.TotalProgress, startRoundMilestone.MilestoneType,
                previousMilestone?.MilestoneType, null, null, isJackpotMilestone);
        }

        /// <summary>
        /// Ids above the start milestone's index come first, then the rest, each group ascending:
        /// with start index 2, ids 1, 3, 0 become 3, 0, 1.
        /// </summary>
        private IReadOnlyList<RewardModel> OrderRewards(IList<RewardModel> rewards)
        {
            bool IsPreviousMilestone(RewardModel r) => r.Options.MilestoneId > _infoProvider.RoundModel.StartRoundMilestone.Index;
            var previousMilestones = ExtractFromByCondition(rewards, IsPreviousMilestone);
            var currentMilestones = ExtractFromByCondition(rewards, r => !IsPreviousMilestone(r));

            var res = new List<RewardModel>(previousMilestones);
            res.AddRange(currentMilestones);
            return res;
        }

        /// <summary>
        /// Removes the matched rewards from the list it is given, so after both calls in
        /// OrderRewards that list is empty.
        /// </summary>
        private IReadOnlyList<RewardModel> ExtractFromByCondition(IList<RewardModel> rewards, Func<RewardModel, bool> condition)
        {
            var newLst = rewards.Where(condition).OrderBy(r => r.Options.MilestoneId).ToList();
            newLst.ForEach(r => rewards.Remove(r));
            return newLst;
        }
    }
}
