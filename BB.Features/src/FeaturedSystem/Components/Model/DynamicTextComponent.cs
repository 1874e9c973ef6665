/*
 * Carries the text and font of a dynamic text component; DynamicTextComponentBinder passes both to
 * SetupDynamicText after any cross-out decoration.
 */
using BB.Features.Assets.Common;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class DynamicTextComponent : ComponentModel
    {
        public readonly string Text;
        public readonly FontName Font;

        public DynamicTextComponent(string text, FontName font)
            : base(ComponentType.DynamicText)
        {
            Text = text;
            Font = font;
        }
    }
}
