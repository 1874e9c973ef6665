/*
 * Holds the settings for the round-summary reward fly-out: how many rewards fly, the delay between
 * them, the motion angle and curve for jackpot and regular wins, and which rewards explode.
 * Default supplies ten rewards, 100 ms apart, with explosions at 2, 5 and 8.
 */
using System.Linq;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Models
{
    internal class BigWinRoundSummaryConfig
    {
        public static readonly BigWinRoundSummaryConfig Default = new BigWinRoundSummaryConfig
        {
            FlyRewardsNumber = 10,
            FlyRewardDelayMs = 100,
            JackpotFlyRewardMotionAngle = 30,
            JackpotFlyRewardCurvePercentage = 50,
            RegularFlyRewardMotionAngle = 30,
            RegularFlyRewardCurvePercentage = 50,
            ExplosionIndexes = new[] {2, 5, 8}
        };

        public int FlyRewardsNumber;
        public int FlyRewardDelayMs;

        public int JackpotFlyRewardMotionAngle;

        public int JackpotFlyRewardCurvePercentage;

        public int RegularFlyRewardMotionAngle;

        public int RegularFlyRewardCurvePercentage;

        public int[] ExplosionIndexes;

        /// <summary>
        /// Linear search over ExplosionIndexes. With Default, reward indexes 2, 5 and 8 of the ten
        /// explode, and the rest do not.
        /// </summary>
        public bool HasExplosion(int rewardIndex)
        {
            return ExplosionIndexes.Contains(rewardIndex);
        }
    }
}
