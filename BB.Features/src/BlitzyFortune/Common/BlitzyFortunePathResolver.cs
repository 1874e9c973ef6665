/*
 * Builds content paths for Blitzy Fortune assets from a skin name. Each bundle path is the folder
 * holding the matching object and config files. For example, the background bundle
 * "dynamic/features/blitzy_fortune/background/{skin}" contains that folder's "scene.object". Daily
 * wheel paths also depend on the wheel type and the wedge type.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;

namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortunePathResolver : IBlitzyFortunePathResolver
    {
        public string GetBlitzyFortuneBackgroundBundlePath(string skin) =>
            $"dynamic/features/blitzy_fortune/background/{skin}";
        
        public string GetBlitzyFortuneBackgroundPath(string skin) =>
            $"dynamic/features/blitzy_fortune/background/{skin}/scene.object";

        // Daily bonus
        public string GetBlitzyFortuneDailyBonusBundlePath(string skin) =>
            $"dynamic/features/blitzy_fortune/daily_bonus/{skin}";

        public string GetDailyBonusPopupPath(string skin) =>
            $"dynamic/features/blitzy_fortune/daily_bonus/{skin}/popup.object";

        public string GetDailyBonusFlyItemViewPath(string skin) =>
            $"dynamic/features/blitzy_fortune/daily_bonus/{skin}/fly_item.object";
        
        public string GetDailyBonusConfigPath(string skin) =>
            $"dynamic/features/blitzy_fortune/daily_bonus/{skin}/config.json";

        // Daily wheel
        public string GetBlitzyFortuneWheelBundlePath(string skin) =>
            $"dynamic/features/blitzy_fortune/wheels/{skin}";

        /// <summary>
        /// Only Inner gives the inner wheel; every other wheel type falls back to the outer wheel
        /// object.
        /// </summary>
        public string GetDailyWheelPath(string skin, WheelType wheelType) =>
            wheelType switch
            {
                WheelType.Inner => $"dynamic/features/blitzy_fortune/wheels/{skin}/inner_wheel.object",
                _               => $"dynamic/features/blitzy_fortune/wheels/{skin}/outer_wheel.object"
            };

        /// <summary>
        /// White and Black wedges share top_wedge.object on both wheels. Every other wedge type is
        /// chosen by wheel: Outer gives outer_wedge.object and any other wheel type gives
        /// inner_wedge.object. Example: a Regular wedge on an Inner wheel resolves to
        /// inner_wedge.object.
        /// </summary>
        public string GetWedgePath(string skin, WheelType wheelType, WedgeType wedgeType) =>
            wedgeType switch
            {
                WedgeType.White => $"dynamic/features/blitzy_fortune/wheels/{skin}/top_wedge.object",
                WedgeType.Black => $"dynamic/features/blitzy_fortune/wheels/{skin}/top_wedge.object",
                _               => wheelType switch
                {
                    WheelType.Outer => $"dynamic/features/blitzy_fortune/wheels/{skin}/outer_wedge.object",
                    _               => $"dynamic/features/blitzy_fortune/wheels/{skin}/inner_wedge.object"
                }
            };

        public string GetEliteBannerPath(string skin) =>
            $"dynamic/features/blitzy_fortune/wheels/{skin}/elite_banner.object";
    }
}
