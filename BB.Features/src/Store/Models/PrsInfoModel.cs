/*
 * Pairs a OneReward tier with its status name text. A tier of None marks the model as empty, and
 * StatusBoostModel reads that flag to set HasPreviousTier.
 */
using BB.Features.OneReward;

namespace BB.Features.Store.Models
{
    public class PrsInfoModel
    {
        public PrsInfoModel(OneRewardTier tier, string statusNameText)
        {
            Tier = tier;
            StatusNameText = statusNameText;
            IsEmpty = tier == OneRewardTier.None;
        }

        public bool IsEmpty { get; }

        public readonly OneRewardTier Tier;
        public readonly string StatusNameText;

        /// <summary>
        /// Used in place of null when the store response has no prs_info.
        /// </summary>
        public static readonly PrsInfoModel Empty = new PrsInfoModel(
            OneRewardTier.None,
            string.Empty);
    }
}
