/*
 * Preload model for a styled UI component: IsReady simply follows IsStyleUiPreloaded, which starts
 * false and must be set to true from outside before the component counts as ready.
 */
using BB.Features.FeaturedSystem.Modules.StyledUi.Components;
using BB.Features.FeaturedSystem.Preloading.Models;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Preloading
{
    public class PreloadStyledUiComponentModel : PreloadComponentModel
    {
        public readonly StyledUiComponent StyledUiComponent;

        public PreloadStyledUiComponentModel(StyledUiComponent component) : base(component)
        {
            StyledUiComponent = component;
        }

        public bool IsStyleUiPreloaded { get; set; }

        public override bool IsReady => IsStyleUiPreloaded;
    }
}
