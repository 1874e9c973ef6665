/*
 * One minigame move, given as a floor number and a tile number rather than list indices.
 */
using System;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidStepModel
    {
        public readonly Int32 Floor;
        public readonly Int32 Tile;

        public PyramidStepModel(Int32 floor, Int32 tile)
        {
            Floor = floor;
            Tile = tile;
        }
    }
}
