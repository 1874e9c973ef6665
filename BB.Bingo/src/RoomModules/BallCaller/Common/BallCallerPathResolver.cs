/*
 * Builds bundle IDs and asset paths for the ball caller from the collected skin name: a main
 * bundle with the view objects and an external bundle with config.json.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal class BallCallerPathResolver : IBallCallerPathResolver
    {
        private const string MainBundlePattern = "dynamic/features/bingo_modules/feature_mods/{0}";
        private const string ExternalBundlePattern = "dynamic/features/bingo_modules/feature_mods/{0}_external/{1}";
        private const string ExternalBundle = "config";

        private readonly IBallCallerInfoProvider _ballCallerInfoProvider;

        private string _mainBundleId;
        private string _configBundleId;

        public BallCallerPathResolver(IBallCallerInfoProvider ballCallerInfoProvider)
        {
            _ballCallerInfoProvider = ballCallerInfoProvider;
        }

        /// <summary>
        /// Computed once and cached, so a later skin change does not alter the paths; for a skin
        /// "classic" the main bundle is dynamic/features/bingo_modules/feature_mods/classic.
        /// </summary>
        private string MainBundleId => _mainBundleId ??= string.Format(MainBundlePattern, _ballCallerInfoProvider.SkinName);

        /// <summary>
        /// For the same skin "classic" this gives
        /// dynamic/features/bingo_modules/feature_mods/classic_external/config.
        /// </summary>
        private string ConfigBundleId => _configBundleId ??= string.Format(ExternalBundlePattern, _ballCallerInfoProvider.SkinName, ExternalBundle);

        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
            {
                MainBundleId,
                ConfigBundleId
            };
        }

        public string ResolveBallCallerViewPath()
        {
            return $"{MainBundleId}/ball_caller#.object";
        }

        public string ResolveBallViewPath()
        {
            return $"{MainBundleId}/ball.object";
        }

        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }
    }
}
