/*
 * Looks up an optional bingo button asset path for a card model.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

public interface IBingoButtonPathResolver {
    /// <summary>
    /// Uses the Try pattern: read path only when the call returns true.
    /// </summary>
    bool TryResolveModBingoButtonPath(BingoCardModel model, out string path);
}
