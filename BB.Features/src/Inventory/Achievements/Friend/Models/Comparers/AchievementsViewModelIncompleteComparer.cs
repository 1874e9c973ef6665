using System.Collections.Generic;

namespace BB.Features.Inventory.Achievements.Friend.Models.Comparers
{
    /// <summary>
    /// Orders by progress descending, then by card cost ascending, then by Id ascending. It returns
    /// 0 only when all three are equal. For example, progress 0.8 comes before 0.5, and at equal
    /// progress a cost of 10 comes before a cost of 20.
    /// </summary>
    public class AchievementsViewModelIncompleteComparer : IComparer<FriendAchievementViewModel>
    {
        /// <summary>
        /// x, y and their CityInfo must be non-null or a NullReferenceException is thrown. If a
        /// progress value is NaN, both comparisons are false, so the order falls through to cost.
        /// </summary>
        public int Compare(FriendAchievementViewModel x, FriendAchievementViewModel y)
        {
            var result = 0;
            var xCollectionProgress = x.CityInfo.CollectionProgress;
            var yCollectionProgress = y.CityInfo.CollectionProgress;

            // Item with the most progress comes first

            if (xCollectionProgress > yCollectionProgress)
            {
                result = -1;
            }

            if (xCollectionProgress < yCollectionProgress)
            {
                result = 1;
            }

            // If both items have the same progress, the cheapest one comes first

            if (result == 0)
            {
                if (x.CityInfo.CardCost < y.CityInfo.CardCost)
                {
                    result = -1;
                }

                if (x.CityInfo.CardCost > y.CityInfo.CardCost)
                {
                    result = 1;
                }
            }

            // If all previous conditions are equal the item with the lower id comes first

            if (result == 0)
            {
                if (x.Id < y.Id)
                {
                    result = -1;
                }

                if (x.Id > y.Id)
                {
                    result = 1;
                }
            }

            return result;
        }
    }
}
