/*
 * Represents one store tab: its tiles, wrapped with the tab type and context in a TilesLineModel,
 * plus indication, tier indicator, loot info, sticky tile, coupon, animation strategies and title
 * indicator. Instances come only from two factories. CreateValidTabModel wraps a converted tile
 * line, and CreateInvalidTabModel builds a placeholder that keeps just the tab type. IsValid is
 * set by the factory, and IsInitialAnimationShown is the only member with a public setter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BB.Features.Store.Tabs;
using BB.Features.Store.TilesLine;

namespace BB.Features.Store.Models
{
    internal class StoreTabModel
    {
        private StoreTabModel(
            ReadOnlyDictionary<string, string> context,
            StoreTab type,
            int pointer,
            IReadOnlyCollection<TileModel> tiles,
            TabPrsIndicatorModel prsIndicatorModel,
            IndicationsModel indicationsModel,
            StoreLootInfoModel storeLootInfoModel,
            TileModel stickyTileModel,
            string couponUuid,
            ShowingStrategiesModel showingStrategiesModel,
            TitleIndicatorModel titleIndicatorModel)
        {
            Context = context;
            Type = type;
            Pointer = pointer;
            PrsIndicatorModel = prsIndicatorModel;
            IndicationsModel = indicationsModel;
            StoreLootInfoModel = storeLootInfoModel;
            // These derived flags are computed once from the constructor inputs. HasInfoFeature
            // needs both a loot info model and its popup feature.
            HasInfoFeature = StoreLootInfoModel?.InfoPopupFeature != null;
            StickyTileModel = stickyTileModel;
            CouponUuid = couponUuid;
            ShowingStrategiesModel = showingStrategiesModel;
            HasStickyTile = StickyTileModel != null;
            // The tile line receives the tab type and context. For an invalid tab that context is
            // null.
            TilesLine = new TilesLineModel(tiles, new StoreTabContextModel(Type, Context));
            TitleIndicator = titleIndicatorModel;
        }

        public static StoreTabModel CreateValidTabModel(
            ReadOnlyDictionary<string, string> context,
            StoreTab type,
            int pointer,
            IReadOnlyCollection<TileModel> tiles,
            TabPrsIndicatorModel prsIndicatorModel,
            IndicationsModel indicationsModel,
            StoreLootInfoModel storeLootInfoModel,
            TileModel stickyTileModel,
            string couponUuid,
            ShowingStrategiesModel showingStrategiesModel,
            TitleIndicatorModel titleIndicatorModel)
        {
            return new StoreTabModel(context, type, pointer, tiles, prsIndicatorModel, indicationsModel,
                    storeLootInfoModel, stickyTileModel, couponUuid, showingStrategiesModel, titleIndicatorModel)
                { IsValid = true };
        }

        public static StoreTabModel CreateInvalidTabModel(StoreTab type)
        {
            // The placeholder has a null context, pointer 0, no tiles, Empty indicator and
            // indications, and an empty coupon. Loot info, sticky tile, showing strategies and
            // title indicator are null on an invalid tab.
            return new StoreTabModel(null, type, 0, System.Array.Empty<TileModel>(),
                    TabPrsIndicatorModel.Empty, IndicationsModel.Empty, null, null, string.Empty, null, null)
                { IsValid = false };
        }

        public bool HasInfoFeature { get; }
        public bool HasStickyTile { get; }
        public bool IsInitialAnimationShown { get; set; }
        public bool IsValid { get; private set; }
        /// <summary>
        /// Evaluated against the clock on every read. A timed indication whose end passes after the
        /// model was built makes this true while IsValid stays true.
        /// </summary>
        public bool IsSaleExpired => IndicationsModel.IsExpired;
        /// <summary>
        /// False when the tab has no title indicator.
        /// </summary>
        public bool NeedShowTitleExtraPercent => TitleIndicator?.ShowExtraPercent ?? false;

        public readonly ReadOnlyDictionary<string, string> Context;
        public readonly StoreTab Type;
        public readonly int Pointer;
        public readonly TabPrsIndicatorModel PrsIndicatorModel;
        public readonly IndicationsModel IndicationsModel;
        public readonly StoreLootInfoModel StoreLootInfoModel;
        public readonly TileModel StickyTileModel;
        public readonly string CouponUuid;
        public readonly ShowingStrategiesModel ShowingStrategiesModel;
        public readonly TilesLineModel TilesLine;
        public readonly TitleIndicatorModel TitleIndicator;
    }
}
