/*
 * Immutable holder of the Bingo 90 skin name, which the path resolver uses to build bundle paths.
 */
namespace BB.Bingo.RoomBasis.Bingo90.Common.Models
{
    internal class Bingo90InfoModel
    {
        public readonly string SkinName;

        public Bingo90InfoModel(string skinName)
        {
            this.SkinName = skinName;
        }
    }
}
