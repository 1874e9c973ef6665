/*
 * Holds overlay layout settings: alignment, background opacity, paddings and closability. Unlike
 * the other models, its component type is passed in rather than fixed.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class OverlayConfigComponent : ComponentModel
    {
        public OverlayConfigAlign Align;
        public float BackgroundOpacity;
        public int VerticalPadding;
        public int HorizontalPadding;
        public bool CanBeClosed;

        public OverlayConfigComponent(ComponentType type)
            : base(type)
        { }
    }
}
