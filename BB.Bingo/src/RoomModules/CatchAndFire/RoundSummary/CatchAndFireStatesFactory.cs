/*
 * Builds the round summary states for the mini game in a fixed sequence: a rewards dispatcher
 * state, a collected-items state, then one phase state for each phase type that earned rewards.
 * Create is an iterator. It reads the mini game model only when enumeration starts and stores it
 * in a field, and the phase helpers read that field, so they are valid only during enumeration.
 * Phase rewards come from walking progress level by level on the previous map, from the original
 * previous progress up to current progress. The walk collects the milestone rewards crossed, plus
 * won extra rewards for passed non-path levels, and groups them by phase state type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary
{
    internal class CatchAndFireStatesFactory : IRoundSummaryStatesSetFactory
    {
        #region Fields

        private readonly ICatchAndFireInfoProvider _catchAndFireInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<RoundSummaryStateParameters, CatchAndFireRewardsDispatcherState> _createRewardsDispatcherStateFunc;
        private readonly Func<CatchAndFireCollectedItemsState.Parameters, CatchAndFireCollectedItemsState> _createCollectedItemsStateFunc;
        private readonly Func<CatchAndFirePhaseState.Parameters, CatchAndFirePhaseState> _createPhaseStateFunc;

        /// <summary>
        /// The info provider's mini game model, taken when Create's result is enumerated.
        /// </summary>
        private CatchAndFireMiniGameModel _miniGameModel;

        #endregion


        #region Constructors

        public CatchAndFireStatesFactory(
            ICatchAndFireInfoProvider catchAndFireInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<RoundSummaryStateParameters, CatchAndFireRewardsDispatcherState> createRewardsDispatcherStateFunc,
            Func<CatchAndFireCollectedItemsState.Parameters, CatchAndFireCollectedItemsState> createCollectedItemsStateFunc,
            Func<CatchAndFirePhaseState.Parameters, CatchAndFirePhaseState> createPhaseStateFunc)
        {
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _rewardsFacade = rewardsFacade;
            _createRewardsDispatcherStateFunc = createRewardsDispatcherStateFunc;
            _createCollectedItemsStateFunc = createCollectedItemsStateFunc;
            _createPhaseStateFunc = createPhaseStateFunc;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Lazy: nothing runs until the result is enumerated, and each enumeration rereads the
        /// model and rebuilds the states.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(Room.Round.Common.RoundSummaryContext context)
        {
            _miniGameModel = _catchAndFireInfoProvider.MiniGameModel;

            yield return _createRewardsDispatcherStateFunc.Invoke(RoundSummaryStateParameters.Empty);

            yield return _createCollectedItemsStateFunc.Invoke(new CatchAndFireCollectedItemsState.Parameters(_miniGameModel.CollectedItems, _bffModuleInfoProvider.SelectedModeIndex));

            foreach (var state in GetPhaseStates())
            {
                yield return state;
            }
        }

        /// <summary>
        /// A phase type whose merged reward list is empty produces no state.
        /// </summary>
        private IReadOnlyList<RoundSummaryState> GetPhaseStates()
        {
            var states = new List<RoundSummaryState>();
            foreach (var phaseRewardsEntry in GetPhaseRewards())
            {
                var rewards = phaseRewardsEntry.Value.Rewards.ToList();
                if (rewards.Any())
                {
                    states.Add(_createPhaseStateFunc.Invoke(new CatchAndFirePhaseState.Parameters(
                        phaseRewardsEntry.Value.TierId,
                        phaseRewardsEntry.Key,
                        rewards)));
                }
            }
            return states;
        }

        /// <summary>
        /// Example with levels [0,10) Path and [10,20) Final, previous progress 5 and current 15.
        /// The first pass takes the Path level; it is passed, so end = 10 and type = Path. The
        /// second pass takes the Final level; it is not passed, so end = 15 and type =
        /// FinalNotFinished. Progress then reaches 15 and the loop stops.
        /// </summary>
        private IDictionary<CatchAndFirePhaseStateTypes, PhaseRewards> GetPhaseRewards()
        {
            var phaseStateToRewardsMap = new Dictionary<CatchAndFirePhaseStateTypes, PhaseRewards>();
            
            var progress = _miniGameModel.OriginalPreviousProgress;
            while (progress < _miniGameModel.CurrentProgress)
            {
                // Levels are treated as half-open [Start, End); First throws if no level contains
                // the current progress.
                var level = _miniGameModel.PreviousMap.Levels.First(l => progress >= l.Start && progress < l.End);
                var isLevelPassed = _miniGameModel.CurrentProgress >= level.End;
                // A level the player did not finish is cut off at current progress.
                var endProgress = isLevelPassed ? level.End : _miniGameModel.CurrentProgress;
                var phaseRewards = GetPhaseRewards(level, progress, endProgress, isLevelPassed);
                var phaseState = GetPhaseStateType(level.Phase, isLevelPassed);
                // Several levels with the same state type merge into one entry, which keeps the
                // TierId of the first level met.
                if (phaseStateToRewardsMap.ContainsKey(phaseState))
                {
                    phaseStateToRewardsMap[phaseState].AddRewards(phaseRewards);
                }
                else
                {
                    phaseStateToRewardsMap.Add(phaseState, new PhaseRewards(level.TierId, phaseRewards));
                }

                // The chosen level has End > progress, so progress strictly increases and the loop
                // ends.
                progress = endProgress;
            }

            return phaseStateToRewardsMap;
        }

        private IList<RewardModel> GetPhaseRewards(CatchAndFireLevelModel level, float startProgress, float endProgress, bool isLevelPassed)
        {
            // The window (start, end] excludes the start point, so a milestone sitting exactly on
            // a level boundary is counted once, in the level that ends there.
            var rewards = level.Milestones
                .Where(m => m.Position > startProgress && m.Position <= endProgress)
                .SelectMany(m => m.Rewards)
                .ToList();
            // Extra rewards apply only to a passed non-path level; only the first won entry for
            // that tier is added.
            if (!level.IsPathPhase && isLevelPassed)
            {
                var withExtraRewards = _miniGameModel.PreviousMap.ExtraRewards.FirstOrDefault(r => r.TierId == level.TierId && r.IsWon);
                if (withExtraRewards != null)
                {
                    rewards.AddRange(withExtraRewards.Rewards);
                }
            }
            return rewards;
        }

        /// <summary>
        /// Path levels map to Path whether passed or not; other levels map to FinalFinished or
        /// FinalNotFinished depending on whether they were passed.
        /// </summary>
        private static CatchAndFirePhaseStateTypes GetPhaseStateType(CatchAndFireLevelPhase phase, bool isLevelPassed)
        {
            if (phase == CatchAndFireLevelPhase.Path)
            {
                return CatchAndFirePhaseStateTypes.Path;
            }

            if (!isLevelPassed)
            {
                return CatchAndFirePhaseStateTypes.FinalNotFinished;
            }

            return CatchAndFirePhaseStateTypes.FinalFinished;
        }

        #endregion


        #region Types

        /// <summary>
        /// Holds a phase type's tier and its accumulated rewards.
        /// </summary>
        internal class PhaseRewards
        {
            public readonly int TierId;

            public PhaseRewards(
                int tierId,
                IList<RewardModel> rewards)
            {
                TierId = tierId;
                Rewards = rewards;
            }


            #region Properties

            public IList<RewardModel> Rewards { get; private set; }

            #endregion


            #region Methods

            public void AddRewards(IList<RewardModel> rewards)
            {
                // Replaces the list with a new concatenated copy instead of adding to the existing
                // one.
                Rewards = Rewards.Concat(rewards).ToList();
            }

            #endregion
        }

        #endregion
    }
}
