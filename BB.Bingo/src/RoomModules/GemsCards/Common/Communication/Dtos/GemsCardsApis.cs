/*
 * Defines the data exchanged with the server for the Gems reveal minigame, plus the API that sends
 * it. SelectMinigameAsync posts a city id to the index endpoint and gets back the card offers and
 * the balance. PurchaseMinigameCardAsync posts a card id to the purchase endpoint and gets back
 * the tiles drawn, the rewards, the outcome lines and the updated balance. Both requests get the
 * session id through the authenticated request base. The purchase also notifies the room channel
 * before its request goes out.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.Models.Rewards;
using System.Threading.Tasks;

#pragma warning disable 8618

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos
{
    /// <summary>
    /// Holds a card id from the offers that the index call returned.
    /// </summary>
    internal class GemsCardsSelectMinigameCardRequest : AuthenticatedRequestBase
    {
        public int cardId;
    }
    
    internal class GemsCardsSelectMinigameRequest : AuthenticatedRequestBase
    {
        public int cityId;
    }

    public class GemsCardsMaxWinDto
    {
        public RewardType typeId;
        public int amount;
    }

    public class GemsCardsMinigameCardDto
    {
        public int cardId;
        public string title;
        public string badge;

        /// <summary>
        /// The type chosen here is carried into the card model's Type.
        /// </summary>
        public GemsMinigameCardType type;
        
        public GemsCardsMinigameCardPriceDto price;
        public GemsCardsMinigameCardPaytableItemDto[] paytable;
        /// <summary>
        /// Holds one entry per reward type, each giving the largest amount the card can pay in that
        /// type.
        /// </summary>
        public GemsCardsMaxWinDto[] maxWin;
    }

    public class GemsCardsMinigameCardEntityDto
    {
        public string type;
    }

    public class GemsCardsMinigameCardPaytableItemDto
    {
        public GemsCardsMinigameCardEntityDto[] entities;
        public Features.Communication.Rewards.Dto.PromoRewardsDto rewards;
    }

    public class GemsCardsMinigameCardPriceDto
    {
        public int current;
        /// <summary>
        /// Null when no earlier price applies, and set when a promo shows a struck-out price next
        /// to current.
        /// </summary>
        public int? old;
    }

    public class GemsCardsMinigameSummaryItemDto
    {
        public GemsCardsMinigameCardEntityDto[] entities;
        public Features.Communication.Rewards.Dto.PromoRewardsDto rewards;
    }
    
    internal class SelectGemsCardsMinigameResponse
    {
        /// <summary>
        /// A typed result enum, unlike the purchase response, whose result is a plain int.
        /// </summary>
        public SelectMinigameResultType result;
        public GemsCardsMinigameCardDto[] revealCards;
        public int balance;
    }
    
    internal class PurchaseMinigameCardResponse
    {
        public int result;
        public int balance;
        public GemsCardsMinigameCardEntityDto[] tiles;
        public Features.Communication.Rewards.Dto.PromoRewardsDto[] rewards;
        /// <summary>
        /// Each outcome line pairs a tile combination with its rewards, in the same shape the
        /// summary item model uses.
        /// </summary>
        public GemsCardsMinigameSummaryItemDto[] outcome;
        public GemsCardsMinigameCardPaytableItemDto[] paytable;
    }
}

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Api
{
    internal class GemsCardsApi : IGemsCardsApi
    {
        /// <summary>
        /// Static fields, so every API instance posts through the same two addresses.
        /// </summary>
        private static readonly RpcAddress SelectMinigameRpc = new RpcAddress(new ServerCommunicator(), "reveal/index");
        private static readonly RpcAddress PurchaseMinigameCardRpc = new RpcAddress(new ServerCommunicator(), "reveal/purchase");

        private readonly Features.Communication.ServerSession _serverSession;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IRequestConveyor _requestConveyor;

        public GemsCardsApi(
            IRequestConveyor requestConveyor,
            Features.Communication.ServerSession serverSession,
            IBingoRoomCommunicationService bingoRoomCommunicationService)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
        }

        public Task<SelectGemsCardsMinigameResponse> SelectMinigameAsync(int cityId)
        {
            return _requestConveyor.MakeRequestAsync<SelectGemsCardsMinigameResponse>(
                SelectMinigameRpc,
                () => new GemsCardsSelectMinigameRequest { sid = _serverSession.SessionId, cityId = cityId }
            );
        }

        public Task<PurchaseMinigameCardResponse> PurchaseMinigameCardAsync(int cardId)
        {
            // The room notification goes out before the request and does not depend on how the
            // purchase ends.
            _bingoRoomCommunicationService.Send("PLAY_MINIGAME_IN_ROUND");
            
            return _requestConveyor.MakeRequestAsync<PurchaseMinigameCardResponse>(
                PurchaseMinigameCardRpc,
                () => new GemsCardsSelectMinigameCardRequest { sid = _serverSession.SessionId, cardId = cardId }
            );
        }
    }
}
