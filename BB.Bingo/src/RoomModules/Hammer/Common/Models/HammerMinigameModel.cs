/*
 * Holds the result of a minigame: its time limit, flames, steps won, ladder and small reward, plus
 * values derived from the ladder when it is built. The won level is the highest-numbered ladder
 * level not above StepsWon.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    public class HammerMinigameModel
    {
        public readonly int TimeLimitMs;
        public readonly int FlamesCount;
        public readonly int StepsWon;

        public readonly RewardModel SmallWonReward;

        public readonly IReadOnlyList<HammerMinigameLadderLevelModel> LadderLevel;

        public readonly HammerMinigameLadderLevelModel WonLevel;
        public readonly int WonLevelIndex;
        public readonly bool IsPromoLevelActive;

        public HammerMinigameModel(int timeLimitS, int flamesCount, int stepsWon,
            IReadOnlyList<HammerMinigameLadderLevelModel> ladderLevel, 
            RewardModel smallWonReward)
        {
            // Input is in seconds and is stored in milliseconds, e.g. 30 becomes 30000.
            TimeLimitMs = timeLimitS * 1000;

            FlamesCount = flamesCount;
            StepsWon = stepsWon;

            LadderLevel = ladderLevel;
            SmallWonReward = smallWonReward;

            // With level numbers 1, 3, 5 and StepsWon 4, levels 1 and 3 qualify, so the won level
            // is 3 and its index is 1; a promo flag on the level at index 2 then makes
            // IsPromoLevelActive true.
            WonLevel = LadderLevel.Where(l => l.Number <= StepsWon).MaxBy(l => l.Number);
            WonLevelIndex = LadderLevel.IndexOf(WonLevel);
            IsPromoLevelActive = LadderLevel.Count > (WonLevelIndex + 1) && LadderLevel[WonLevelIndex + 1].IsPromo;
        }
    }
}
