/*
 * Represents one cell of the animation grid as a node for the Lee path finder, holding every
 * square model placed on it and whether it has been collected.
 */
using System.Collections.Generic;
using BB.Bingo.Common.PathFinders.LeeAlgorithm;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternPathSquareModel : LeeAlgorithmNodeModelBase
    {
        public readonly IList<DynamicPatternSquareModel> Squares;
        public readonly int AnimationMapIndex;
        public readonly int RoundMapIndex;
        public readonly int Dimension;

        public DynamicPatternPathSquareModel(int dimension, int animationMapIndex, int roundMapIndex, IList<DynamicPatternSquareModel> squares)
        {
            Dimension = dimension;
            AnimationMapIndex = animationMapIndex;
            RoundMapIndex = roundMapIndex;
            Squares = squares;
            // Row and column come from the animation index and the grid dimension: dimension 7 and
            // index 10 give row 3 and column 1, which matches the map model's animation lookup. A
            // dimension of zero throws DivideByZeroException.
            RowIndex = animationMapIndex % dimension;
            ColumnIndex = animationMapIndex / dimension;
        }

        public override int RowIndex { get; }
        public override int ColumnIndex { get; }
        public bool Collected { get; set; }
    }
}
