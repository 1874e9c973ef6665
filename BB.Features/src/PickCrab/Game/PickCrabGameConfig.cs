/*
 * Plain mutable settings for the pick-crab game, with a single shared static Default instance.
 * Because Default is one object and its fields are public and writable, assigning to a field on it
 * changes the value for every reader of Default.
 */
namespace BB.Features.PickCrab.Game
{
    internal class PickCrabGameConfig
    {
        public static readonly PickCrabGameConfig Default = new PickCrabGameConfig
        {
            ShowInactiveRewardsDelayMs = 1000,
            ShowActiveRewardsDelayMs = 3000,
            ProgressSymbolViewCount = 1,
            ProgressSymbolFlyOffsetMs = 100,
            FlyMarketRewardPositionOffset = 100,
            MinWaitTeaserDelayMs = 1000,
            MaxWaitTeaserDelayMs = 10000,
            StartCrabDancingDelayMs = 1700,
            ShowJackpotPopupDelayMs = 700
        };
        
        public int ShowInactiveRewardsDelayMs;
        public int ShowActiveRewardsDelayMs;
        public int ProgressSymbolViewCount;
        public int ProgressSymbolFlyOffsetMs;
        public int FlyMarketRewardPositionOffset;
        /// <summary>
        /// Default sets this pair to 1000 and 10000, but nothing in this class checks that the
        /// minimum stays at or below the maximum.
        /// </summary>
        public int MinWaitTeaserDelayMs;
        public int MaxWaitTeaserDelayMs;
        public int StartCrabDancingDelayMs;
        public int ShowJackpotPopupDelayMs;
    }
}
