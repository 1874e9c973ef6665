/*
 * Holds one snapshot of scratch-cards progress: the starting balance, the tutorial flag, round
 * counters, completed level count, theme id and the milestone progress map.
 */
using BB.Features.ScratchCards.ProgressMap.Models;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsDataModel
    {
        public readonly int InitialBalance;
        public readonly bool IsTutorialSeen;
        public readonly ProgressMapModel MilestoneProgress;
        public readonly int CurrentRound;
        public readonly int RoundProgressValue;
        public readonly int TotalRounds;
        public readonly int CompletedLevelCount;
        public readonly int ThemeId;

        public ScratchCardsDataModel(int initialBalance, bool isTutorialSeen, int currentRound, int roundProgressValue, int totalRounds, int completedLevelCount, int themeId, ProgressMapModel milestoneProgress)
        {
            InitialBalance = initialBalance;
            IsTutorialSeen = isTutorialSeen;
            MilestoneProgress = milestoneProgress;
            CurrentRound = currentRound;
            RoundProgressValue = roundProgressValue;
            TotalRounds = totalRounds;
            CompletedLevelCount = completedLevelCount;
            ThemeId = themeId;
        }

        /// <summary>
        /// Becomes true once CurrentRound reaches TotalRounds or passes it. Round 5 of 5 gives
        /// true, and so does round 6 of 5. When TotalRounds is 0, any round from 0 upward gives
        /// true.
        /// </summary>
        public bool IsLastMilestone => CurrentRound >= TotalRounds;
    }
}
