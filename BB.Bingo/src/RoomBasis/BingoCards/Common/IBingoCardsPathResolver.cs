/*
 * Gives the bundle ids the cards module requires, the bingo button path chosen per card model, and
 * the bad bingo view path.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardsPathResolver {
    IReadOnlyCollection<string> GetMandatoryBundleIds();
    string ResolveBingoButtonPath(BingoCardModel model);
    string ResolveBadBingoViewPath();
}
