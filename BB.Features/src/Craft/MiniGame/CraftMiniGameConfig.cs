/*
 * Holds tuning values for the craft mini-game as public mutable fields with a shared default set;
 * the Ms-suffixed fields are durations in milliseconds.
 */
namespace BB.Features.Craft.MiniGame
{
    internal class CraftMiniGameConfig
    {
        /// <summary>
        /// Default is a single shared instance whose fields remain writable, so changing one
        /// affects every reader of Default.
        /// </summary>
        public static readonly CraftMiniGameConfig Default = new CraftMiniGameConfig {
            ProgressUpdateDurationMs = 3000,
            MarketBalanceUpdateDurationMs = 1000,
            FlyMarketRewardPositionOffset = 100,
            FlyMarketRewardsCount = 3,
            FlyMarketRewardOffsetMs = 100
        };


        public int                  ProgressUpdateDurationMs;

        public int                  MarketBalanceUpdateDurationMs;

        public int                  FlyMarketRewardPositionOffset;

        public int                  FlyMarketRewardsCount;

        public int                  FlyMarketRewardOffsetMs;
    }
}
