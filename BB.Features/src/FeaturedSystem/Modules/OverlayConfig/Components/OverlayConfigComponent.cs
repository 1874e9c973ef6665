/*
 * Mutable settings model for an overlay (alignment, background opacity, paddings and closability),
 * filled by OverlayConfigComponentFactory and read by OverlayConfigController.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig.Components
{
    public class OverlayConfigComponent : ComponentModel
    {
        public OverlayConfigAlign Align;
        public float BackgroundOpacity;
        public int VerticalPadding;
        public int HorizontalPadding;
        public bool CanBeClosed;

        public OverlayConfigComponent(ComponentType type) : base(type) { }
    }
}
