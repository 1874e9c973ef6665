/*
 * Turns a hidden-objects server DTO into two models. The info model gets the game id, the theme id
 * as a string, the initial symbol balance, level availability, an optional expiration date and the
 * widget type. The round model gets the card items, the won symbols, and the active and last level
 * numbers with their rewards. Both methods read dto.gameData and dto.bcsWidget with no null
 * checks, so the DTO must carry both.
 */
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.MonosyneExt;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    [UsedImplicitly]
    internal class HiddenObjectsDataConverter : IHiddenObjectsDataConverter
    {
        public HiddenObjectsInfoModel ToInfoModel(HiddenObjectsDto dto)
        {
            return new HiddenObjectsInfoModel(
                dto.gameData.gameId,
                dto.gameData.themeId.ToString(),
                dto.gameData.initialSymbolsBalance,
                dto.gameData.isLevelAvailable,
                dto.gameData.expirationTime?.ToDateTime(),
                dto.bcsWidget.widgetType);
        }

        public HiddenObjectsRoundModel ToRoundModel(HiddenObjectsDto dto)
        {
            return new HiddenObjectsRoundModel(
                dto.itemsOnCards.ToRoundItemsModels(),
                dto.roundResult?.totalWonSymbols ?? 0,
                dto.gameData.initialSymbolsBalance,
                dto.gameData.isLevelAvailable,
                dto.bcsWidget.progress.activeLevelNumber,
                dto.bcsWidget.progress.activeLevelRewards
                    .SelectArray(r => r.ToModel()),
                dto.bcsWidget.progress.lastLevelNumber,
                dto.bcsWidget.progress.lastLevelRewards
                    .SelectArray(r => r.ToModel()));
        }
    }
}
