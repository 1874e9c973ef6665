/*
 * Builds asset bundle and object paths for the balloons feature, all under one bundle folder named
 * after the active skin.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal class BalloonsPathResolver : IBalloonsPathResolver
    {
        private readonly IBalloonsInfoProvider _balloonsInfoProvider;
        private string _mainBundleId;

        /// <summary>
        /// Computed on first use and then cached, so the skin name is read only once; with skin
        /// winter it is dynamic/features/bingo_modules/feature_mods/winter.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_balloonsInfoProvider.SkinName}");

        public BalloonsPathResolver(IBalloonsInfoProvider balloonsInfoProvider)
        {
            _balloonsInfoProvider = balloonsInfoProvider;
        }

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[]
        {
            MainBundleId
        };

        public string GetConfigPath() => $"{MainBundleId}/config.json";

        /// <summary>
        /// With that skin, route 3 resolves to
        /// dynamic/features/bingo_modules/feature_mods/winter/route_3#.object.
        /// </summary>
        public string GetRouteViewPath(int routeNumber) => $"{MainBundleId}/route_{routeNumber}#.object";

        public string GetItemViewPath(string skinName) => $"{MainBundleId}/{skinName}#.object";

        public string GetRoundSummaryViewPath() => $"{MainBundleId}/summary_rewards.object";

        public string GetBuyCardIndicatorPath() => $"{MainBundleId}/buy_cards_indicator.object";
        
        public string GetBffOverCardSelectionViewPath() => $"{MainBundleId}/bff_over#.object";
    }
}
