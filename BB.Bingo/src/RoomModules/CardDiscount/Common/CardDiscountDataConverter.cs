/*
 * Converts the server's CardDiscountDto into the client CardDiscountInfoModel. Each mode DTO
 * becomes a ModeBadgeSettingsModel in the same order. Its status string is mapped to
 * BffWidgetStatus, its tooltip seconds become a TimeSpan, and its bundles become
 * CardDiscountBundleModel entries that share the boost data's discount context. The boost data
 * also supplies the percent, the up-to flag and the end timer behind the expiration time.
 */
using System;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using BB.Logging;
using BB.MonosyneExt;
using XLog;
using static BB.Utils.EnumerableExtensions;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    internal class CardDiscountDataConverter : ICardDiscountDataConverter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("CardDiscountDataConverter", LogCategory.Bingo, null);

        public CardDiscountInfoModel ToCardDiscountInfoModel(CardDiscountDto dto)
        {
            // With no DTO or no boost data there is no widget to show, so the shared Empty model
            // is returned and its IsWidgetModelAvailable is false.
            if (dto?.boostData == null)
            {
                return CardDiscountInfoModel.Empty;
            }
            
            var modeBadgeSettingsModels = dto.modes.SelectArray(x => 
                new ModeBadgeSettingsModel(
                    x.modeBoostActive, 
                    ToBffWidgetStatus(x.bffWidgetStatus),
                    x.modeWidgetPercent,
                    x.tooltip,
                    TimeSpan.FromSeconds(x.tooltipDurationInSeconds),
                    BundleDiscountModels(x.bundles, dto.boostData.cardDiscountContext)));
            // endTimer is resolved to an absolute ExpirationTime, using ServerTime.Now as the
            // reference point.
            var expirationTime = dto.boostData.endTimer.ToServerAdjustedDateTime(ServerTime.Now);
            var bffWidgetModel = new CardDiscountBffWidgetModel(
                dto.boostData.percent, 
                dto.boostData.upto,
                expirationTime, 
                modeBadgeSettingsModels);
            return new CardDiscountInfoModel(bffWidgetModel);
        }

        private static CardDiscountBundleModel[] BundleDiscountModels(
            BundleDiscountDto[] bundles, 
            object bundleDiscountContext)
        {
            if (bundles == null)
            {
                return Core.Utils.Array<CardDiscountBundleModel>.Empty;
            }

            // One context model is built per mode, and every bundle of that mode holds the same
            // instance.
            var contextModel = new BundleDiscountContextModel(bundleDiscountContext);
            return bundles.SelectArray(b => new CardDiscountBundleModel(b.discount, b.isFree, b.showGlow,
                contextModel));
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Activated" does not match. Any other value,
        /// null included, is logged as an error and falls back to Hidden.
        /// </summary>
        private static BffWidgetStatus ToBffWidgetStatus(string widgetStatus)
        {
            switch (widgetStatus)
            {
                case "activated":
                    return BffWidgetStatus.Activated;
                case "deactivated":
                    return BffWidgetStatus.Deactivated;
                case "hidden":
                    return BffWidgetStatus.Hidden;
            }
            
            Log.Error(LogCategory.ClientServerContracts, "Received widgetStatus with unsupported type '" + widgetStatus + "'");
            
            return BffWidgetStatus.Hidden;
        }
    }
}
