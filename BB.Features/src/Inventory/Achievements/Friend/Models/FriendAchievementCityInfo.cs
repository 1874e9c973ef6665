/*
 * Progress and card cost used to rank friend achievements: higher CollectionProgress comes first,
 * then lower CardCost. Empty holds zero for both.
 */
namespace BB.Features.Inventory.Achievements.Friend.Models
{
    public class FriendAchievementCityInfo
    {
        public readonly float CollectionProgress;

        public readonly int CardCost;

        public FriendAchievementCityInfo(float collectionProgress,
            int cardCost)
        {
            CollectionProgress = collectionProgress;
            CardCost = cardCost;
        }

        public static readonly FriendAchievementCityInfo Empty = new FriendAchievementCityInfo(0, 0);
    }
}
