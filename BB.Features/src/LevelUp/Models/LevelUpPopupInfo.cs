/*
 * Holds the values shown on a level-up popup: the level, several reward amounts and a sharing
 * flag. All are readonly and set once through the constructor.
 */
namespace BB.Features.LevelUp.Models
{
    public class LevelUpPopupInfo
    {
        public readonly long Level;
        public readonly long Coins;
        public readonly long Credits;
        public readonly long Powerups;
        public readonly long StatusPoints;
        public readonly long AlbumStickers;
        public readonly long ChefIngredients;
        public readonly bool Sharing;

        /// <summary>
        /// The parameter order differs from the field order. The sharing flag comes seventh, before
        /// chefIngredients, so positional callers must follow the constructor's order rather than
        /// the fields'.
        /// </summary>
        public LevelUpPopupInfo(long level, long coins, long credits, long powerups, long statusPoints,
            long albumStickers, bool sharing, long chefIngredients)
        {
            Level = level;
            Coins = coins;
            Credits = credits;
            Powerups = powerups;
            StatusPoints = statusPoints;
            AlbumStickers = albumStickers;
            Sharing = sharing;
            ChefIngredients = chefIngredients;
        }
    }
}
