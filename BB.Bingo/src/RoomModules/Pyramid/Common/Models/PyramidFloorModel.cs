/*
 * Immutable pyramid floor holding its number and its tiles, with a lookup from a tile number to
 * the tile's position in the list.
 */
using System;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidFloorModel
    {
        public readonly Int32 Number;
        public readonly IReadOnlyList<PyramidTileModel> Tiles;

        public PyramidFloorModel(Int32 number, IReadOnlyList<PyramidTileModel> tiles)
        {
            Number = number;
            Tiles = tiles;
        }

        /// <summary>
        /// Matches on each tile's Number, which need not equal that tile's position in Tiles.
        /// </summary>
        public Int32 GetTileIndexByNumber(Int32 tileNumber) =>
            Tiles.IndexOf(model => model.Number == tileNumber);
    }
}
