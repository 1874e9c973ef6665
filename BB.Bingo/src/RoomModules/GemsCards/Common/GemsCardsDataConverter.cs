/*
 * Extension methods that turn the gems cards server DTOs into models. The public methods take the
 * room module DTO, the minigame select response or a card purchase response. The private ToModel
 * overloads map the nested cards, paytable items, summary items and tile entities. No state is
 * kept, and each call builds new arrays and models.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;
using System.Linq;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    internal static class GemsCardsDataConverter
    {
        public static GemsCardsInfoModel ToInfoModel(this GemsCardsDto dto)
        {
            return new GemsCardsInfoModel(dto.skinName, dto.isHiddenMode);
        }

        public static GemsCardsRoundModel ToRoundModel(this GemsCardsDto dto)
        {
            // The round model keeps the mapped items on cards together with the count of items
            // already collected in the round.
            return new GemsCardsRoundModel(dto.itemsOnCards.ToRoundItemsModels().ToArray(), dto.collectedItems);
        }

        public static GemsCardsMiniGameModel ToMinigameModel(this SelectGemsCardsMinigameResponse dto)
        {
            return new GemsCardsMiniGameModel(dto.revealCards.Select(c => c.ToModel()).ToArray(dto.revealCards.Length));
        }

        public static MinigamePurchaseCardResultModel ToMiniGamePurchaseCardResultModel(this PurchaseMinigameCardResponse dto)
        {
            // The outcome feeds the rewards here, and ToSummaryModel maps the same outcome again,
            // so both models describe one purchase.
            var rewards = dto.outcome.Select(t => t.ToModel()).ToArray(dto.outcome.Length);
            var winTiles = dto.tiles.Select(t => t.ToModel()).ToArray(dto.tiles.Length);
            
            return new MinigamePurchaseCardResultModel(dto.balance, winTiles, rewards);
        }

        public static MinigameSummaryModel ToSummaryModel(this PurchaseMinigameCardResponse dto)
        {
            return new MinigameSummaryModel(dto.outcome.Select(t => t.ToModel()).ToArray());
        }

        private static MinigameCardLootTableItemModel ToModel(this GemsCardsMinigameCardPaytableItemDto dto)
        {
            var tiles = dto.entities.Select(e => e.ToModel()).ToArray(dto.entities.Length);
            // First() throws if the current reward list is empty, so each item needs at least one
            // current reward. Only the first one is used.
            var current = dto.rewards.current.First().ToModel();
            // The old reward is optional: a null or empty old list gives a null old reward instead
            // of an exception.
            var old = dto.rewards.old?.FirstOrDefault()?.ToModel();
            var payout = new MinigamePayoutModel(tiles, current, old);
            
            return new MinigameCardLootTableItemModel(payout);
        }

        private static MinigameSummaryItemModel ToModel(this GemsCardsMinigameSummaryItemDto dto)
        {
            var tiles = dto.entities.Select(e => e.ToModel()).ToArray(dto.entities.Length);
            var current = dto.rewards.current.First().ToModel();
            var old = dto.rewards.old?.FirstOrDefault()?.ToModel();

            return new MinigameSummaryItemModel(tiles, current, old);
        }

        private static MiniGameCardModel ToModel(this GemsCardsMinigameCardDto dto)
        {
            var price = new MinigameCardPriceModel(dto.price.current, dto.price.old);
            var paytable = dto.paytable.Select(s => s.ToModel()).ToArray(dto.paytable.Length);
            // ToDictionary throws if two maxWin entries share a typeId, so each type may appear
            // only once per card.
            var maxWin = dto.maxWin.ToDictionary(s => s.typeId, s => s.amount);

            return new MiniGameCardModel(dto.cardId, dto.title, dto.badge, dto.type, price, paytable, maxWin);
        }
        
        /// <summary>
        /// The raw type string is parsed into a tile type inside MinigameCardEntityModel.
        /// </summary>
        private static MinigameCardEntityModel ToModel(this GemsCardsMinigameCardEntityDto dto)
        {
            return new MinigameCardEntityModel(dto.type);
        }
    }
}
