/*
 * Builds asset paths for the city preloader from its skin name. The bundle id is formed once, on
 * first use, and then cached. For a skin named "autumn" the popup path is
 * "dynamic/features/bingo_modules/feature_mods/autumn/video_popup.object". The bundle is offered
 * as optional only while the provider is active.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal class CityPreloaderPathResolver : ICityPreloaderPathResolver
    {
        private readonly ICityPreloaderInfoProvider _infoProvider;
        private string _bundleId;

        public CityPreloaderPathResolver(ICityPreloaderInfoProvider infoProvider) => _infoProvider = infoProvider;

        /// <summary>
        /// Because the value is cached, a later change of skin name does not change the paths.
        /// </summary>
        private string BundleId => _bundleId ?? (_bundleId = string.Format("dynamic/features/bingo_modules/feature_mods/{0}", _infoProvider.SkinName));

        public string GetCityPreloaderPopupViewPath() => BundleId + "/video_popup.object";

        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_infoProvider.IsActive)
            {
                yield return BundleId;
            }
        }
    }
}
