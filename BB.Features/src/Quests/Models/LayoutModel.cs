/*
 * Quest tile presentation data that comes from the layout, including the remaining-time text shown
 * for the quest.
 */
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Utils;

namespace BB.Features.Quests.Models
{
    public class LayoutModel
    {
        public string Asset;
        public GameLinkAction LinkAction;

        public string MainImagePath;
        public AssetModel MainImageAssetModel;
        public string Title;
        public string Description;

        public bool NeedToShowReward;
        public bool NeedToShowModes;

        public CityQuestTileBackgroundType BackgroundType;
        public long EndTime;
        public bool IsCityRelatedModel;
        public int MaxDisplayedModes; // 0 - нет лимита.

        /// <summary>
        /// An EndTime of 0 means no end time and gives empty text.
        /// </summary>
        public string GetLeftTime()
        {
            if (EndTime == 0L)
                return string.Empty;

            return GetLeftTimeText(EndTime);
        }

        private string GetLeftTimeText(long endTime)
        {
            // Clamped at zero, so an end time already passed prints "Time's up!". For example,
            // EndTime 1000 with a current timestamp of 1200 gives 0.
            var leftTime = System.Math.Max(endTime - Time.UnixTimestamp, 0L);

            if (leftTime <= 0L)
                return "Time's up!";
            
            return TimeFormatter.ToShortDescriptionString(leftTime);
        }
    }
}
