/*
 * Wraps an ImageLoaderComponent for preloading, deciding once in the constructor which resources
 * it needs and exposing flags the preloader sets after each load. IsReady is true when nothing
 * needs preloading or when any one needed resource has been preloaded.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.Video.Player;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Preloading
{
    public class PreloadImageLoaderComponentModel : PreloadComponentModel
    {
        public readonly ImageLoaderComponent ImageLoaderComponent;

        public PreloadImageLoaderComponentModel(ImageLoaderComponent component) : base(component)
        {
            ImageLoaderComponent = component;
            HasAssetModel = ImageLoaderComponent.AssetModel != null;
            // The .mp4 check is case-sensitive, so an image named intro.MP4 gives HasVideo false;
            // Image is only read when the asset type is Promos.
            HasVideo = ImageLoaderComponent.AssetType == ImageLoaderAssetType.Promos &&
                       ImageLoaderComponent.Image.EndsWith(".mp4");
            HasSwf = ImageLoaderComponent.AssetType == ImageLoaderAssetType.Promos &&
                     FeatureSystemAssetsMapping.IsSwfAsset(ImageLoaderComponent.Image);
        }

        public bool HasAssetModel { get; }
        public bool HasVideo { get; }
        public bool HasSwf { get; }
        public bool PreloadingNotNeeded => !HasAssetModel && !HasVideo && !HasSwf;
        public bool IsVideoPlayerPreloaded { get; set; }
        public bool IsAssetResourcePreloaded { get; set; }
        public bool IsSwfAssetResourcePreloaded { get; set; }

        public VideoPlayerType VideoPlayerType => VideoPlayerType.Bink;
        public string SwfAssetPath => FeaturedSystemHelper.StripSwfPostfixIfAny(ImageLoaderComponent.Image);
        
        /// <summary>
        /// Example: a Promos component with image intro.mp4 and no asset model has HasVideo true,
        /// so it becomes ready once IsVideoPlayerPreloaded is set.
        /// </summary>
        public override bool IsReady => PreloadingNotNeeded || (HasAssetModel && IsAssetResourcePreloaded) ||
                                        (HasVideo && IsVideoPlayerPreloaded) || (HasSwf && IsSwfAssetResourcePreloaded);
    }
}
