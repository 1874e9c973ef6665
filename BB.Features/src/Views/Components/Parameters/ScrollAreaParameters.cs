/*
 * Holds two scroll offsets, one for a button click and one for hiding the button, both set by the
 * constructor.
 */
namespace BB.Features.Views.Components.Parameters
{
    internal class ScrollAreaParameters
    {
        public int ButtonClickScrollOffset;
        public int ButtonHideScrollOffset;

        public ScrollAreaParameters(int buttonClickScrollOffset, int buttonHideScrollOffset)
        {
            ButtonClickScrollOffset = buttonClickScrollOffset;
            ButtonHideScrollOffset = buttonHideScrollOffset;
        }
    }
}
