/*
 * Maps wheel and wedge kinds to asset paths inside one wheels bundle folder whose last segment is
 * the skin. The skin is read once at construction, so an existing instance does not pick up a
 * later skin change. The same folder is returned as the bundle id, and every path method appends a
 * fixed file name to it.
 */
using System;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal class WheelsPathResolver : IWheelsPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundlePath;

        public WheelsPathResolver(IBlitzyFortuneSkinProvider skinProvider)
        {
            _bundlePath = $"dynamic/features/blitzy_fortune/wheels/{skinProvider.GetSkin()}";
        }

        /// <summary>
        /// Wheels bundle id to get preloaded bundle for wheel views. 
        /// </summary>
        public string GetBundleId() => _bundlePath;

        /// <summary>
        /// Bonus wheels reuse the regular prefabs: BonusInner maps to inner_wheel and BonusOuter to
        /// outer_wheel, and any other value throws NotSupportedException.
        /// </summary>
        public string GetWheelPath(WheelType wheelType) =>
            wheelType switch
            {
                WheelType.Inner or WheelType.BonusInner => $"{_bundlePath}/inner_wheel.object",

                WheelType.Outer or
                    WheelType.BonusOuter => $"{_bundlePath}/outer_wheel.object",

                WheelType.Paid => $"{_bundlePath}/golden_wheel.object",

                _ => throw new NotSupportedException($"WheelType {wheelType} is not supported.")
            };

        public string GetWedgePath(WheelType wheelType, WedgeType wedgeType)
        {
            // The wedge type is checked first, so Black and White wedges get top_wedge for every
            // wheel type and never reach the throwing default.
            if (wedgeType is WedgeType.White or WedgeType.Black)
            {
                return $"{_bundlePath}/top_wedge.object";
            }

            // For wedges BonusOuter differs from Outer, getting final_milestone_wedge, while
            // BonusInner still shares inner_wedge with Inner.
            return wheelType switch
            {
                WheelType.Inner or WheelType.BonusInner => $"{_bundlePath}/inner_wedge.object",

                WheelType.Outer => $"{_bundlePath}/outer_wedge.object",

                WheelType.BonusOuter => $"{_bundlePath}/final_milestone_wedge.object",

                WheelType.Paid => $"{_bundlePath}/golden_wedge.object",

                _ => throw new NotSupportedException($"WheelType {wheelType} is not supported.")
            };
        }
            

        public string GetFlyItemViewPath()
        {
            return $"{_bundlePath}/collect_fly_item.object";
        }
        
        public string GetFlyItemsConfigPath()
        {
            return $"{_bundlePath}/fly_items_config.json";
        }

        public string GetEliteBannerPath()
        {
            return $"{_bundlePath}/elite_banner.object";
        }

        public string GetRegularSummaryBannerPath()
        {
            return $"{_bundlePath}/regular_collect_banner.object";
        }

        public string GetFinalMilestoneSummaryBannerPath()
        {
            return $"{_bundlePath}/final_milestone_collect_banner.object";
        }
        
        public string GetGoldenWheelSummaryBannerPath()
        {
            return $"{_bundlePath}/golden_wheel_collect_banner.object";
        }
    }
}
