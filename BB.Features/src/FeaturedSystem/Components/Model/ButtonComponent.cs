/*
 * Describes a button by label and font; ButtonComponentBinder formats the label, sets up the
 * button node and then clears Disabled.
 */
using BB.Features.Assets.Common;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ButtonComponent : ComponentModel
    {
        public readonly string Label;
        public readonly FontName Font;
        public bool Disabled;

        public ButtonComponent(string label, FontName font)
            : base(ComponentType.Button)
        {
            Label = label;
            Font = font;
        }
    }
}
