/*
 * Converts a color model to the engine's Color by passing its R, G, B and A components unchanged.
 */
using BB.Features.EditProfile.Models;
using Monosyne;

namespace BB.Features.Utils
{
    public static class ColorFormatUtils
    {
        public static Color GetColor(this ColorFormatModel color)
        {
            return new Color(color.R, color.G, color.B, color.A);
        }
    }
}
