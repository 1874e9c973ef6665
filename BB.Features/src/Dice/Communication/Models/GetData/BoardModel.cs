/*
 * Immutable board description made of the theme name, the background path and the tile list. Each
 * tile carries its own index, type and action.
 */
using System.Collections.Generic;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class BoardModel
    {
        public readonly string ThemeName;
        public readonly string BackgroundPath;
        public readonly IReadOnlyList<TileModel> Tiles;

        public BoardModel(string themeName, string backgroundPath, IReadOnlyList<TileModel> tiles)
        {
            this.ThemeName = themeName;
            this.BackgroundPath = backgroundPath;
            this.Tiles = tiles;
        }
    }
}
