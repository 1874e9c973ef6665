/*
 * A player's card: a user id, a flag telling whether it is the user's own card, and a read-only
 * list of squares. FindSquareByIndex searches the list in order and returns null when no square
 * matches. UpdateSquares walks every square of every update collection in order. For each one it
 * stores the card square's current modifier on the incoming square as PreviousModifier, then gives
 * the card square the new modifier.
 */
using System.Collections.Generic;
using System.Linq;
using XLog;

namespace BB.Features.Pvp.Duel.Communication.Models
{
    internal class PvpCardModel
    {
        public readonly string UserId;
        public readonly IReadOnlyList<PvpSquareModel> Squares;
        public readonly bool IsUserCard;

        public PvpCardModel(string userId, bool isUserCard, IReadOnlyList<PvpSquareModel> squares)
        {
            UserId = userId;
            Squares = squares;
            IsUserCard = isUserCard;
        }

        public PvpSquareModel FindSquareByIndex(int index)
        {
            return Squares.FirstOrDefault(s => s.Index == index);
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("PvpCardModel");

        public void UpdateSquares(IReadOnlyList<PvpUpdatedSquaresCollectionModel> updatedSquaresCollections)
        {
            foreach (var newSquare in updatedSquaresCollections.SelectMany(collection => collection.Squares))
            {
                var square = FindSquareByIndex(newSquare.Index);
                if (square == null)
                {
                    Log.Error($"Couldn't update squares on card of user {UserId}, square {newSquare.Index}");
                    // Stops at the first unknown index: earlier updates stay applied and later
                    // ones are skipped; with updates for 3, 99 and 5, and no square 99, only
                    // square 3 changes.
                    return;
                }

                // PreviousModifier is set on the incoming update square, not on the card square,
                // whose own PreviousModifier stays as it was.
                newSquare.PreviousModifier = square.Modifier;
                square.Modifier = newSquare.Modifier;
            }
        }
    }
}
