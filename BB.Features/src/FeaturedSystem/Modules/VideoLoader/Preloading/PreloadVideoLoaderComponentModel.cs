/*
 * Preload state for a video component: it keeps the typed component next to the base model and
 * reports ready only once the preloader has flagged the video player as preloaded.
 */
using BB.Features.FeaturedSystem.Modules.VideoLoader.Components;
using BB.Features.FeaturedSystem.Preloading.Models;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Preloading
{
    public class PreloadVideoLoaderComponentModel : PreloadComponentModel
    {
        public readonly VideoLoaderComponent VideoLoaderComponent;

        public PreloadVideoLoaderComponentModel(VideoLoaderComponent component) : base(component)
        {
            VideoLoaderComponent = component;
        }

        public bool IsVideoPlayerPreloaded { get; set; }

        public override bool IsReady => IsVideoPlayerPreloaded;
    }
}
