/*
 * Pairs a tint colour with a colour offset for UI nodes; White is white with a transparent offset
 * and serves as the fallback colour.
 */
using Monosyne;

namespace BB.Slots.Common.Ui
{
    public class UiColor
    {
        public static readonly UiColor White = new UiColor(Color.White, ColorF.Transparent);

        public readonly Color Color;
        public readonly ColorF Offset;

        public UiColor(Color color, ColorF offset)
        {
            Color = color;
            Offset = offset;
        }
    }
}
