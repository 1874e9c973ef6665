/*
 * Preload state for a complex component: the typed component, a factory for its asset view, and a
 * flag. IsReady follows that flag instead of the base's constant true, so the model is ready only
 * once the flag is set.
 */
using System;
using BB.Assets;
using BB.Features.FeaturedSystem.Components.Model;
using Core;

namespace BB.Features.FeaturedSystem.Preloading.Models
{
    public class PreloadComplexComponentModel : PreloadComponentModel
    {
        public readonly ComplexComponent ComplexComponent;

        public PreloadComplexComponentModel(ComplexComponent component) : base(component)
        {
            ComplexComponent = component;
        }

        public Func<OperationResult<IContentView>> AssetViewFactory { get; set; }
        public bool IsAssetResourcePreloaded { get; set; }

        public override bool IsReady => IsAssetResourcePreloaded;
    }
}
