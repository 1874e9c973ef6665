/*
 * Converts one bingo card data model into a BingoCardModel.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardsDataConverter {
    BingoCardModel ToModel(BingoCardDataModel dto);
}
