/*
 * Bundles immutable flags for handling collection rewards. The presets differ in one flag each
 * against Default, except CollectFromInventory. WithWooEnabled turns on the wheel of offers when a
 * collection completes. AlwaysShowSharePopup forces the sharing popup, and WithoutCollectionItems
 * claims only collection items. NoHandle turns handling off. CollectFromInventory enables the
 * wheel of offers and is the only preset in which the user cannot play now in the city. The
 * constructor is public, so callers can build other combinations as well.
 */
namespace BB.Features.Rewards
{
    public class CollectionRewardsHandlerSettings
    {
        public readonly bool HandleCollectionRewards;
        public readonly bool ShowWheelOfOffersOnCollectionComplete;
        public readonly bool AlwaysShowSharingPopup;
        public readonly bool OnlyClaimCollectionItems;
        public readonly bool IsUserAbleToPlayNowInCity;

        /// <summary>
        /// Besides HandleCollectionRewards, these flags match the fields of
        /// CollectCollectionCommandSettings one for one.
        /// </summary>
        public CollectionRewardsHandlerSettings(
            bool handleCollectionRewards,
            bool showWheelOfOffersOnCollectionComplete,
            bool alwaysShowSharingPopup,
            bool onlyClaimCollectionItems,
            bool isUserAbleToPlayNowInCity)
        {
            HandleCollectionRewards = handleCollectionRewards;
            ShowWheelOfOffersOnCollectionComplete = showWheelOfOffersOnCollectionComplete;
            AlwaysShowSharingPopup = alwaysShowSharingPopup;
            OnlyClaimCollectionItems = onlyClaimCollectionItems;
            IsUserAbleToPlayNowInCity = isUserAbleToPlayNowInCity;
        }

        public static readonly CollectionRewardsHandlerSettings Default = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: true,
            showWheelOfOffersOnCollectionComplete: false,
            alwaysShowSharingPopup: false,
            onlyClaimCollectionItems: false,
            isUserAbleToPlayNowInCity: true
        );

        public static readonly CollectionRewardsHandlerSettings WithWooEnabled = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: true,
            showWheelOfOffersOnCollectionComplete: true,
            alwaysShowSharingPopup: false,
            onlyClaimCollectionItems: false,
            isUserAbleToPlayNowInCity: true
        );

        public static readonly CollectionRewardsHandlerSettings AlwaysShowSharePopup = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: true,
            showWheelOfOffersOnCollectionComplete: false,
            alwaysShowSharingPopup: true,
            onlyClaimCollectionItems: false,
            isUserAbleToPlayNowInCity: true
        );

        /// <summary>
        /// Only the handling flag changes here. The other flags keep Default's values, including
        /// isUserAbleToPlayNowInCity true.
        /// </summary>
        public static readonly CollectionRewardsHandlerSettings NoHandle = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: false,
            showWheelOfOffersOnCollectionComplete: false,
            alwaysShowSharingPopup: false,
            onlyClaimCollectionItems: false,
            isUserAbleToPlayNowInCity: true
        );

        public static readonly CollectionRewardsHandlerSettings WithoutCollectionItems = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: true,
            showWheelOfOffersOnCollectionComplete: false,
            alwaysShowSharingPopup: false,
            onlyClaimCollectionItems: true,
            isUserAbleToPlayNowInCity: true
        );

        public static readonly CollectionRewardsHandlerSettings CollectFromInventory = new CollectionRewardsHandlerSettings(
            handleCollectionRewards: true,
            showWheelOfOffersOnCollectionComplete: true,
            alwaysShowSharingPopup: false,
            onlyClaimCollectionItems: false,
            isUserAbleToPlayNowInCity: false
        );
    }
}
