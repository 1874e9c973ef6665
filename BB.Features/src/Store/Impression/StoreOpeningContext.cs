/*
 * Records where the store was opened from and turns that into the two instrumentation fields
 * reported for the opening. Instances come only from the static factories, which choose the source
 * type, the secondary context string and, for coupon openings, the coupon id.
 * GetInstrumentationOpeningContext then maps the source type to its reported name and pairs that
 * name with the context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BB.Features.Store.Impression
{
    public class StoreOpeningContext
    {
        /// <summary>
        /// A StoreSourceType missing here is reported by GetInstrumentationOpeningContext
        /// under its enum member name.
        /// </summary>
        private static IReadOnlyDictionary<StoreSourceType, string> _sourcesNameMap = new Dictionary<StoreSourceType, string>
        {
            { StoreSourceType.TopPanelClicked, "TopPanelClicked" },
            { StoreSourceType.MiniGameBalanceChecked, "MiniGameBalanceChecked" },
            { StoreSourceType.RoundBuyPowerUpsClicked, "RoundBuyPowerUpsClicked" },
            { StoreSourceType.SlotsBuyCoinsClicked, "SlotsBuyCoinsClicked" },
            { StoreSourceType.ChefOpenStoreClicked, "ChefOpenStoreClicked" },
            { StoreSourceType.BlastBuyExtraPicksClicked, "BlastBuyExtraPicksClicked" },
            { StoreSourceType.ColoringBalanceClicked, "ColoringBalanceClicked" },
            { StoreSourceType.IacPurchaseCreditPurchaseCommit, "IacPurchaseCreditPurchaseCommit" },
            { StoreSourceType.ChatBuyEmotionsClicked, "ChatBuyEmotionsClicked" },
            { StoreSourceType.InventoryBuyCustomDauberClicked, "InventoryBuyCustomDauberClicked" },
            { StoreSourceType.FSDeepLinkPopupOpened, "FSDeepLinkPopupOpened" },
            { StoreSourceType.DeepLinkPopupOpened, "DeepLinkPopupOpened" },
            { StoreSourceType.CitySelectCardClicked, "CitySelectCardClicked" },
            { StoreSourceType.StoreTabSwitched, "StoreTabSwitched" },
            { StoreSourceType.StoreUpdated, "StoreUpdated" },
            { StoreSourceType.GiftCenterFromCoupon, "GiftCenterFromCoupon" },
            { StoreSourceType.PickPackBalanceClicked, "PickPackBalanceClicked" },
            { StoreSourceType.HiddenObjectsBalanceClicked, "HiddenObjectsBalanceClicked" },
            { StoreSourceType.CreateTeamClicked, "CreateTeamClicked" }
        };

        /// <summary>
        /// Reported unchanged as open_source_secondary; CreateWithoutContext and the deep-link case
        /// without an id set it to an empty string.
        /// </summary>
        private readonly string _context;

        private StoreOpeningContext(StoreSourceType source, string context, string couponUuid = null)
        {
            Source = source;
            _context = context;
            CouponUuid = couponUuid;
        }

        /// <summary>
        /// Null unless the instance came from CreateWithCoupon.
        /// </summary>
        public string CouponUuid { get; }

        public StoreSourceType Source { get; }

        public static StoreOpeningContext CreateWithoutContext(StoreSourceType source)
        {
            return new StoreOpeningContext(source, string.Empty);
        }

        public static StoreOpeningContext Create(StoreSourceType source, string context)
        {
            return new StoreOpeningContext(source, context);
        }

        /// <summary>
        /// For example, an id of 42 gives source FSDeepLinkPopupOpened with context "42", while
        /// null gives DeepLinkPopupOpened with an empty context.
        /// </summary>
        public static StoreOpeningContext CreateDeepLinkContext(ulong? featureId)
        {
            if (featureId != null)
            {
                return new StoreOpeningContext(StoreSourceType.FSDeepLinkPopupOpened, featureId.Value.ToString());
            }

            return new StoreOpeningContext(StoreSourceType.DeepLinkPopupOpened, string.Empty);
        }

        /// <summary>
        /// The instrumentation id takes the place of the context string, so it is what
        /// open_source_secondary reports.
        /// </summary>
        public static StoreOpeningContext CreateWithCoupon(StoreSourceType source, string openStoreInstrumentationId, string couponUuid)
        {
            return new StoreOpeningContext(source, openStoreInstrumentationId, couponUuid);
        }

        /// <summary>
        /// Builds a new dictionary on every call, always with exactly the open_source_primary and
        /// open_source_secondary keys.
        /// </summary>
        public ReadOnlyDictionary<string, string> GetInstrumentationOpeningContext()
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>
            {
                { "open_source_primary", _sourcesNameMap.TryGetValue(Source, out var sourceName) ? sourceName : Source.ToString() },
                { "open_source_secondary", _context }
            });
        }
    }
}
