/*
 * Turns bingo cards into request models and sends them through the room communication service,
 * each under its own message key. The messages are a payload-free acknowledgement that the cards
 * were seen, a card update with or without a power-up, a daub report, and a bingo call for a
 * single card. All card lists go through the same ToRequest mapping. The batch messages also carry
 * the card count and the round id, which is read from the session when the message is sent. The
 * class holds no state beyond its two injected services.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Common.Communication;

/// <summary>
/// Sends the cards' state to the room server over the room's connection, with the request models
/// of the card communication folder.
/// </summary>
internal class BingoCardsCommunicationService : IBingoCardsCommunicationService
{
    private readonly IBingoRoomCommunicationService _communicationService;
    private readonly IBingoSession _bingoSession;

    public BingoCardsCommunicationService(IBingoRoomCommunicationService communicationService, IBingoSession bingoSession)
    {
        _communicationService = communicationService;
        _bingoSession = bingoSession;
    }

    /// <summary>
    /// Sends only the message key with no payload; no round id goes with it.
    /// </summary>
    public void SendSeenCards() => _communicationService.Send(MessagesConstants.GameCardsReceived);

    /// <summary>
    /// For an empty collection this still sends a message, with numCards 0 and an empty cards
    /// array.
    /// </summary>
    public void SendUpdateRequest(IReadOnlyCollection<IBingoCard> cardsCollection)
    {
        _communicationService.Send(MessagesConstants.GameUserCardUpdate, new BingoCardUpdateServiceRequest
        {
            numCards = cardsCollection.Count, cards = ToRequest(cardsCollection), roundId = _bingoSession.Round.Id
        });
    }

    /// <summary>
    /// Reuses the update message key with a payload type that always sets powerUpUsed to true. The
    /// power-up type is translated through PowerupsSfsTypeMap rather than sent as is. powerUpParams
    /// names a single card, with its CardId and the indexes in CellIndexes, but only when
    /// SendCardData is set; otherwise it is sent as null.
    /// </summary>
    public void SendUpdateRequest(PowerUpDataModel powerUpDataModel, IReadOnlyCollection<IBingoCard> cards)
    {
        _communicationService.Send(MessagesConstants.GameUserCardUpdate, new BingoPowerUpCardUpdateServiceRequest
        {
            numCards = cards.Count,
            powerUpUsed = true,
            powerUpAutoReleased = powerUpDataModel.IsPowerUpAutoReleased,
            powerUpType = MessagesConstants.PowerupsSfsTypeMap[powerUpDataModel.PowerUpType],
            cards = ToRequest(cards),
            powerUpParams = powerUpDataModel.SendCardData
                ? new PowerUpsParamsDto { cards = new[] { new CardParamsDto { cardId = powerUpDataModel.CardId, square = powerUpDataModel.CellIndexes } } }
                : null,
            roundId = _bingoSession.Round.Id
        });
    }

    /// <summary>
    /// Has the same shape as the plain update request; only the message key and the request type
    /// differ.
    /// </summary>
    public void SendCardsDaubs(IReadOnlyCollection<IBingoCard> cardsCollection)
    {
        _communicationService.Send(MessagesConstants.GameUserCardDaub, new BingoCardDaubServiceRequest
        {
            numCards = cardsCollection.Count, cards = ToRequest(cardsCollection), roundId = _bingoSession.Round.Id
        });
    }

    /// <summary>
    /// Sends the bare card model, without the count and round id that the batch requests wrap
    /// around it.
    /// </summary>
    public void SendBingoCallFor(IBingoCard card) => _communicationService.Send(MessagesConstants.GameBingoCall, ToRequest(card));

    /// <summary>
    /// Maps each card with the single-card overload and keeps the collection's order, so cards[i]
    /// in a request matches the i-th card enumerated.
    /// </summary>
    private static BingoCardRequestDataModel[] ToRequest(IEnumerable<IBingoCard> cards) => cards.Select(ToRequest).ToArray();

    /// <summary>
    /// daubs comes from the card's own GetOccuredDaubedNumbers. daubedSquares has one entry for
    /// every cell with IsDaubed, whether or not IsValidDaubed holds. For example, three daubed
    /// cells, one of them not valid, give three entries, one of which has isAnnounced false.
    /// </summary>
    private static BingoCardRequestDataModel ToRequest(IBingoCard card) => new BingoCardRequestDataModel
    {
        cardId = card.Id,
        daubs = card.GetOccuredDaubedNumbers(),
        daubedSquares = card.Cells.Where(c => c.IsDaubed)
            .Select(c => new BingoCardDaubRequestDataModel { number = c.Number, isAnnounced = c.IsValidDaubed }).ToArray()
    };
}
