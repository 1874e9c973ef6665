/*
 * Builds the asset paths for the jackpot's views, config, tooltip and sounds. Every path sits
 * under a folder named after the info provider's skin. The same folder is reported as an optional
 * bundle only while the module is active.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    internal class BigWinJackpotPathResolver : IBigWinJackpotPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private readonly IBigWinJackpotInfoProvider _infoProvider;
        private string _resourcePath;

        public BigWinJackpotPathResolver(IBigWinJackpotInfoProvider jackpotInfoProvider)
        {
            _infoProvider = jackpotInfoProvider;
        }

        /// <summary>
        /// The folder is built once and cached, so a later skin change is not picked up. For skin
        /// "classic" the indicator view resolves to
        /// dynamic/features/bingo_modules/feature_mods/classic/bff_widget#.object. The first access
        /// reads SkinName, which needs InfoModel to be set.
        /// </summary>
        private string ResourcePath
            => _resourcePath ??= $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}";

        public string ResolveIndicatorViewPath()
        {
            return $"{ResourcePath}/bff_widget#.object";
        }

        public string ResolveIndicatorUnderCardsOverlayViewPath()
        {
            return $"{ResourcePath}/bff_under#.object";
        }

        public string ResolveIndicatorOverCardsOverlayViewPath()
        {
            return $"{ResourcePath}/bff_over#.object";
        }
        
        public string ResolveIndicatorWinNotificationViewPath()
        {
            return $"{ResourcePath}/jackpot_notification.object";
        }

        public string ResolveIndicatorConfig()
        {
            return $"{ResourcePath}/config.json";
        }

        public string ResolveInfoTooltipPath()
        {
            return $"{ResourcePath}/info_tooltip#.object";
        }
        
        public string ResolveSoundsPath()
        {
            return $"{ResourcePath}/sounds.object";
        }

        public IEnumerable<string> GetOptionalBundleIds()
        {
            // While inactive nothing is yielded, so SkinName is never read when InfoModel is null.
            if (_infoProvider.IsActive)
            {
                yield return ResourcePath;
            }
        }
    }
}
