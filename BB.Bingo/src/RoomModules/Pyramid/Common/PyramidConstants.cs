/*
 * Lists the six modifier types that count as pyramid items; the feature bar uses it to filter
 * daubed cells and to find each cell's progress parameter.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    public static class PyramidConstants
    {
        public static readonly IReadOnlyList<BingoModifiers> Modifiers = new BingoModifiers[]
        {
            BingoModifiers.PyramidClassic,
            BingoModifiers.PyramidSuper,
            BingoModifiers.PyramidMega,
            BingoModifiers.PyramidLegendary,
            BingoModifiers.PyramidSuperior,
            BingoModifiers.PyramidMajestic
        };
    }
}
