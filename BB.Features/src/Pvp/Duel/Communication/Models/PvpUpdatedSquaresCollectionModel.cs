/*
 * Immutable group of square models in one update; PvpCardModel.UpdateSquares flattens all groups
 * and sets PreviousModifier on these squares.
 */
using System.Collections.Generic;

namespace BB.Features.Pvp.Duel.Communication.Models
{
    internal class PvpUpdatedSquaresCollectionModel
    {
        public readonly IReadOnlyList<PvpSquareModel> Squares;
        
        public PvpUpdatedSquaresCollectionModel(IReadOnlyList<PvpSquareModel> squares)
        {
            Squares = squares;
        }
    }
}
