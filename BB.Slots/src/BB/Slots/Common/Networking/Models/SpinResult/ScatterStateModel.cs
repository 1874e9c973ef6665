/*
 * Snapshot of a scatter game: bet and total bet, current stage, completion and persistence counts,
 * line count, pick game type, bonus index, a completion reward, unclaimed stages, uncovered fields
 * and named counters.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ScatterStateModel
    {
        public int Bet;
        public int TotalBet;
        public int CurrentStage;
        public bool IsCompleted;
        public int AreCheatsEnabled;
        public int CompletionsCount;
        public int PersistenceCount;
        public int LinesCount; 
        public int PickGameTypeId;
        public int BonusGameIndex;
        public BB.Features.Models.Rewards.RewardModel CompletionReward;
        public ScatterStageModel[] UnclaimedStages;
        public ScatterFieldModel[] UncoveredItems;
        public Dictionary<string, int> Counters;
    }
}
