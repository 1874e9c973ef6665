/*
 * Builds the asset paths for the store main popup's views. Every path starts with
 * dynamic/features/store/main_popup/. Most methods then add the current skin folder and a fixed
 * file name; for example, with skin "classic" the main popup path is
 * dynamic/features/store/main_popup/classic/popup.object. The two overlay methods use a
 * caller-given asset folder in place of the skin.
 */
using BB.Features.Store.MainPopup;

namespace BB.Features.Store.Common
{
    internal class StorePathResolver : IStorePathResolver
    {
        /// <summary>
        /// Read from the config provider on every call rather than cached, so a changed skin shows
        /// up in the next path without recreating the resolver.
        /// </summary>
        private string SkinPath => _storeViewConfigProvider.SkinPath;

        /// <summary>
        /// Each file name constant ends in ".object" and is appended after the skin folder.
        /// </summary>
        private const string PopupName = "popup.object";
        private const string InfoPopupName = "info_popup.object";
        private const string InfoTooltipName = "loot_info_tooltip.object";

        private const string PowerUpsBalanceTileName = "powerups_balance_tile.object";
        private const string PowerUpsBalanceTitleName = "powerups_balance_title.object";
        private const string PowerUpsBalanceItemName = "powerups_balance_item.object";
        private const string PowerUpsBalanceTooltipName = "powerups_balance_tooltip.object";
        private const string BoostsBalanceTooltipName = "boost_balance_tooltip.object";
        private const string ParticleItemName = "flyinstance.object";
        private const string SeparatorName = "separator.object";

        private const string BoostsBalanceName = "boosts_balance.object";
        private const string BoostsBalanceItemName = "boost.object";

        private const string OverlayName = "overlay.object";

        private readonly IStoreViewConfigProvider _storeViewConfigProvider;

        public StorePathResolver(IStoreViewConfigProvider storeViewConfigProvider)
        {
            _storeViewConfigProvider = storeViewConfigProvider;
        }

        public string GetMainPopupPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{PopupName}";
        }

        public string GetInfoPopupPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{InfoPopupName}";
        }

        public string GetBoostsBalanceTilePath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{BoostsBalanceName}";
        }
        

        public string GetInfoTooltipPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{InfoTooltipName}";
        }

        public string GetPowerUpsBalanceTilePath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{PowerUpsBalanceTileName}";
        }
        
        public string GetPowerUpsBalanceTitlePath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{PowerUpsBalanceTitleName}";
        }
        
        public string GetPowerUpsBalanceItemPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{PowerUpsBalanceItemName}";
        }
        
        public string GetPowerUpsBalanceTooltipPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{PowerUpsBalanceTooltipName}";
        }

        public string GetBoostsBalanceTooltipPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{BoostsBalanceTooltipName}";
        }

        public string GetParticleItemPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{ParticleItemName}";
        }
        
        public string GetStickyTileSeparatorPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{SeparatorName}";
        }
        
        public string GetBoostsBalanceItemPath()
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{BoostsBalanceItemName}";
        }
        
        /// <summary>
        /// The asset folder takes the place of SkinPath, so the overlay does not follow the
        /// configured skin.
        /// </summary>
        public string GetOverlayPath(string asset)
        {
            return $"dynamic/features/store/main_popup/{asset}/{OverlayName}";
        }
        
        /// <summary>
        /// Gives the same folder as GetOverlayPath without the file name; GetOverlayPath(a) equals
        /// this result plus "/overlay.object".
        /// </summary>
        public string GetOverlayPathBundleId(string asset)
        {
            return $"dynamic/features/store/main_popup/{asset}";
        }
        
        /// <summary>
        /// Unlike the other getters, the file name comes from the caller and is used unchanged,
        /// with no ".object" appended, so widgetName must already be a complete file name.
        /// </summary>
        public string GetBoostBalanceTooltipItemPath(string widgetName)
        {
            return $"dynamic/features/store/main_popup/{SkinPath}/{widgetName}";
        }
    }
}
