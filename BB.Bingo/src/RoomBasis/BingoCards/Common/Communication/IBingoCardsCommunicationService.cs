/*
 * Declares the outgoing messages about bingo cards: seen cards, update requests with or without
 * power-up data, card daubs, and a bingo call for one card. Every member returns void, so no reply
 * comes back through this interface.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.BingoCards.Common.Communication;

internal interface IBingoCardsCommunicationService {
    void SendSeenCards();
    void SendUpdateRequest(IReadOnlyCollection<IBingoCard> cardsCollection);
    void SendUpdateRequest(PowerUpDataModel powerUpDataModel, IReadOnlyCollection<IBingoCard> cards);
    void SendCardsDaubs(IReadOnlyCollection<IBingoCard> cardsCollection);
    void SendBingoCallFor(IBingoCard card);
}
