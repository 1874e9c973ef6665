/*
 * Builds banner asset paths for the wheels under a bundle folder that includes the current skin;
 * the skin is read once in the constructor, and the folder doubles as the bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal class WheelsBannersPathResolver : IWheelsBannersPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _bundlePath;

        public WheelsBannersPathResolver(IBlitzyFortuneSkinProvider skinProvider)
        {
            _bundlePath = $"dynamic/features/blitzy_fortune/banners/wheel/{skinProvider.GetSkin()}";
        }

        /// <summary>
        /// Wheels bundle id to get preloaded bundle for wheel views. 
        /// </summary>
        public string GetBundleId() => _bundlePath;

        public string GetFinalMilestoneWheelBannerPath()
        {
            return $"{_bundlePath}/final_milestone_banner.object";
        }
    }
}
