/*
 * Maps integer painter ids to their data. Solid colors are keyed to a numeric color value, and
 * patterns to a pack key and painter key pair.
 */
using System.Collections.Generic;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringPaintersMapDto
    {
        public Dictionary<int, ColoringPainterDataColorDto> colors;
        public Dictionary<int, ColoringPainterDataResourceDto> patterns;
    }

    internal class ColoringPainterDataColorDto
    {
        public uint colorNumber;
    }

    internal class ColoringPainterDataResourceDto
    {
        public string packKey;
        public string painterKey;
    }
}
