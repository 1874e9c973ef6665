/*
 * Builds a flat sticker record from a reward model: the item id becomes the sticker id, the amount
 * is copied, and the other fields are read from the reward's options.
 */
namespace BB.Features.Rewards
{
    using BB.Features.Models.Rewards;

    public class AlbumStickerOptions
    {
        public int StickerId;
        public int StickerIndex;
        public string Title;
        public long Amount;
        public int AlbumId;
        public int SetId;
        public RewardRarity Rarity;
        public bool IsTradable;

        /// <summary>
        /// Expects rewardModel.Options to be set; a null title becomes an empty string, so callers
        /// never get a null Title.
        /// </summary>
        public static AlbumStickerOptions CreateFromReward(RewardModel rewardModel)
        {
            return new AlbumStickerOptions
            {
                Amount = rewardModel.Amount,
                StickerId = rewardModel.ItemId,
                StickerIndex = rewardModel.Options.StickerIndex,
                Title = rewardModel.Options.Title ?? string.Empty,
                AlbumId = rewardModel.Options.AlbumId,
                Rarity = rewardModel.Options.Rarity,
                IsTradable = rewardModel.Options.IsTradable,
                SetId = rewardModel.Options.SetId
            };
        }
    }
}
