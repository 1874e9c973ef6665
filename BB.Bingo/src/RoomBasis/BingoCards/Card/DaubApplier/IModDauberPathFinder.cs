/*
 * Maps one bingo modifier to a dauber asset path, wrapped in an operation result.
 */
using BB.Bingo.Room.Common.Mods;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;

public interface IModDauberPathFinder {
    OperationResult<string> FindModDauberPath(BingoModifiers mod);
}
