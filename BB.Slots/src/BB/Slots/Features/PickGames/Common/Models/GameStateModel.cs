using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Slots.Features.PickGames.Common.Models
{
    /// <summary>
    /// Current state of the game.
    /// </summary>
    internal class GameStateModel
    {
        public int RoundIndex;      // Round index in current 'playable' level.
        public int PicksLeft;       // Count of picks left for user to pick.
        public int InitAmount;
        public RoundResult Result;
        public PickMilestone Milestone;
        public List<PickItemModel> AllPerformedPicks;      // A list of all the previously picked picks.
        public List<PickItemModel> CurrentRoundPicks;      // A list of picks done so far in current round.
        public MiniGameState MiniGameState;

        /// <summary>
        /// Last pick in current round state.
        /// </summary>
        public PickItemModel LastPick => CurrentRoundPicks.Last();

        public bool IsRestore => Milestone == PickMilestone.Restore;

        /// <summary>
        /// Updates current state according to provided delta.
        /// </summary>
        public void Update(GameStateDelta delta)
        {
            RoundIndex = delta.RoundIndex;
            PicksLeft += delta.PicksDelta;
            Result = delta.Result;
            Milestone = delta.Milestone;

            // Both pick lists must be non-null before any delta with a pick is applied.
            if (delta.Pick != null)
            {
                AllPerformedPicks.Add(delta.Pick);
                CurrentRoundPicks.Add(delta.Pick);
            }
        }

        /// <summary>
        /// Sums DisplayAmount of every reward of the given type over all picks in the game, e.g.
        /// rewards 50 and 30 give 80; 0 when none match.
        /// </summary>
        public int GetTotalWin(PickGameRewardType type)
        {
            return AllPerformedPicks.SelectMany(p => p.Rewards).Where(r => r.Key == type).Sum(r => r.Value.DisplayAmount);
        }
        
        public int GetRoundWin(PickGameRewardType type)
        {
            return CurrentRoundPicks.SelectMany(p => p.Rewards).Where(r => r.Key == type).Sum(r => r.Value.DisplayAmount);
        }

        public PickRewardModel[] GetCollectionItemRewards()
        {
            return AllPerformedPicks.SelectMany(p => p.Rewards).Where(r => r.Key == PickGameRewardType.Collection)
                .Select(m => m.Value).ToArray();
        }

        /// <summary>
        /// An AddAll pick counts toward every action, so the result includes AddAll picks whatever
        /// action is asked for.
        /// </summary>
        public int GetGlobalActionCounter(PickAction action)
        {
            return AllPerformedPicks.Count(p => p.Action == action || p.Action == PickAction.AddAll);
        }

        public int GetRoundActionCounter(PickAction action)
        {
            return CurrentRoundPicks.Count(p => p.Action == action || p.Action == PickAction.AddAll);
        }
    }
}
