/*
 * Reads and writes the colors of a text node's active outline sub-layers, by layer index.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.Common.Extentions
{
    internal static class TextNodeExtensions
    {
        public static Color[] GetOutlineLayersColors(this TtfTextNode2 @this)
        {
            // Only active layers are read, so the array length equals ActiveLayersCount.
            int layerCount = @this.SubLayersModel.ActiveLayersCount;
            Color[] colors = new Color[layerCount];
            for (int i = 0; i < layerCount; i++)
            {
                colors[i] = @this.SubLayersModel.GetColor(i);
            }
            return colors;
        }

        public static void SetOutlineColors(this TtfTextNode2 @this, Color[] colors)
        {
            // Writes up to the smaller of the two counts. Extra colors are ignored, and layers
            // beyond the array keep their colors. A saved array from GetOutlineLayersColors can be
            // restored this way.
            int count = Math.Min(colors.Length, @this.SubLayersModel.ActiveLayersCount);
            for (int i = 0; i < count; i++)
            {
                @this.SubLayersModel.SetColor(i, colors[i]);
            }
        }
    }
}
