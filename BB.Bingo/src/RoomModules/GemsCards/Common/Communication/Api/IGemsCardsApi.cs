/*
 * Server calls for the Gems cards mini-game: select a mini-game by city id and purchase a card by
 * card id, each returning its response DTO.
 */
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Api
{
    interface IGemsCardsApi
    {
        Task<SelectGemsCardsMinigameResponse> SelectMinigameAsync(int cityId);
        Task<PurchaseMinigameCardResponse> PurchaseMinigameCardAsync(int cardId);
    }
}
