/*
 * Palette held as a jagged array of packs, where each inner array is one group of pack models.
 */
namespace BB.Features.Coloring.Common.Models.Palette
{
    internal class ColoringPaletteModel
    {
        public readonly ColoringPainterPackModelBase[][] Packs;

        public ColoringPaletteModel(ColoringPainterPackModelBase[][] packs)
        {
            Packs = packs;
        }
    }
}
