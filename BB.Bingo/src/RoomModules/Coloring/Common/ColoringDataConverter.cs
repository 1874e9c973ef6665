/*
 * Turns a coloring DTO into the two models the coloring module keeps: static info (id, theme as
 * text, optional end time) and the results of the latest round.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Coloring.Common
{
    internal class ColoringDataConverter : IColoringDataConverter
    {
        public ColoringInfoModel ToInfoModel(ColoringDto dto)
        {
            int coloringId = dto.widgetData.coloringId;
            string themeId = dto.widgetData.themeId.ToString();
            // A missing end date stays null, so the info model then carries no time limit.
            var limitedTimeEndDate = dto.widgetData.timeEndDate?.ToDateTime();
            return new ColoringInfoModel(coloringId, themeId, limitedTimeEndDate);
        }

        public ColoringRoundModel ToRoundModel(ColoringDto dto)
        {
            int balance = dto.widgetData.coloringItemBalance;
            // When roundResult is null every round figure falls back to 0, while the balance and
            // card items still come from widgetData and itemsOnCards.
            int currentBarProgress = dto.roundResult?.currentBarProgress ?? 0;
            int previousBarProgress = dto.roundResult?.previousBarProgress ?? 0;
            var items = RoundItemsModelConverter.ToRoundItemsModels(dto.itemsOnCards);
            int totalWonColoringItems = dto.roundResult?.totalWonColoringItems ?? 0;
            int barCompleteCount = dto.roundResult?.barCompleteCount ?? 0;
            int coloringItemsPerBar = dto.roundResult?.coloringItemsPerCompletedBar ?? 0;
            return new ColoringRoundModel(items, balance, currentBarProgress, previousBarProgress, totalWonColoringItems, barCompleteCount, coloringItemsPerBar);
        }
    }
}
