/*
 * A round after symbols were spent on it. It adds to the base round data whether the level was
 * completed, the LevelAttempt value, the tiers processed in that spend and a feed post.
 */
using BB.Features.Feed.Model;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftProcessedRoundModel : CraftRoundModel
    {
        #region Fields
        
        public readonly bool IsLevelCompleted;
        public readonly int LevelAttempt;
        public readonly CraftProcessedTierModel[] ProcessedTiers;
        public readonly FeedpostModel Feedpost;

        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Tiers go to the base constructor, which also derives CurrentRoundPromo from them.
        /// ProcessedTiers is a separate array and plays no part in Progress or IsCompleted.
        /// </summary>
        public CraftProcessedRoundModel
            (
                int roundNumber,
                string roundThemeName,
                CraftTierModel[] tiers,
                bool isLevelCompleted,
                int levelAttempt,
                CraftProcessedTierModel[] processedTiers,
                FeedpostModel feedpost
            ) : base(roundNumber, roundThemeName, tiers)
        {
            IsLevelCompleted = isLevelCompleted;
            LevelAttempt = levelAttempt;
            ProcessedTiers = processedTiers;
            Feedpost = feedpost;
        }
        
        #endregion
    }
}
