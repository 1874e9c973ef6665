/*
 * Binds alert-spot components by passing only the ComponentType.AlertSpot tag and the preload
 * settings to ComponentBinderBase. All preload and bind behaviour comes from that base.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    internal class AlertSpotComponentBinder : ComponentBinderBase<AlertSpotComponent>
    {
        public AlertSpotComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.AlertSpot, featuredSystemPreloadingSettings)
        {
        }
    }
}
