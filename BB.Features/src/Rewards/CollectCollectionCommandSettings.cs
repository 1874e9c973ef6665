/*
 * Holds four immutable flags that are set once through the constructor and read by code that
 * collects a collection.
 */
namespace BB.Features.Rewards
{
    public class CollectCollectionCommandSettings
    {
        public readonly bool ShowWheelOfOffers;
        public readonly bool AlwaysShowSharePopup;
        public readonly bool OnlyClaimCollectionItems;
        public readonly bool IsUserAbleToPlayNowInCity;

        /// <summary>
        /// Has no defaults or presets, so every caller states all four flags explicitly.
        /// </summary>
        public CollectCollectionCommandSettings(bool showWheelOfOffers, bool alwaysShowSharePopup, bool onlyClaimCollectionItems, bool isUserAbleToPlayNowInCity)
        {
            ShowWheelOfOffers = showWheelOfOffers;
            AlwaysShowSharePopup = alwaysShowSharePopup;
            OnlyClaimCollectionItems = onlyClaimCollectionItems;
            IsUserAbleToPlayNowInCity = isUserAbleToPlayNowInCity;
        }
    }
}
