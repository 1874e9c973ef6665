/*
 * Converts a dice DTO received from the server into the three models the dice module keeps: event
 * info, round state and mission widget data. Each method reads the same DTO on its own and builds
 * a fresh model. DiceInfoProvider.Collect calls all three in turn whenever the dice section is
 * present.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Bingo.RoomModules.Dice.PreRoundWidget.Views;
using BB.Bingo.RoomModules.Dice.RoundSummary;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.MonosyneExt;
using BB.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.Dice.Common
{
    [Injectable(typeof(IDiceDataConverter))]
    internal class DiceDataConverter : IDiceDataConverter
    {
        public DiceInfoModel ToInfoModel(DiceDto dto)
        {
            return new DiceInfoModel(dto.themeName, 
                dto.addBffBadge, 
                dto.rolls, 
                dto.id,
                dto.endDate.ToDateTime(),
                dto.widgetType);
        }

        public DiceRoundModel ToRoundModel(DiceDto dto)
        {
            return new DiceRoundModel(
                RoundItemsModelConverter.ToRoundItemsModels(dto.itemsOnCards),
                dto.progress == null ? null : new DiceProgressModel(dto.rolls - dto.progress.totalCollectedRolls, 
                    dto.progress.valueBeforeRound,
                    dto.progress.maxValue, 
                    dto.progress.value,
                    dto.progress.totalCollectedRolls,
                    dto.progress.collectedRollsToDisplay));
        }

        public DiceWidgetDataModel ToWidgetDataModel(DiceDto dto)
        {
            // The current mission's rewards and the last mission's rewards are each mapped through
            // ToModel into separate arrays.
            return new DiceWidgetDataModel(
                dto.widgetProgress.currentMissionProgress,
                dto.widgetProgress.currentMissionNumber,
                dto.widgetProgress.lastMissionNumber,
                dto.widgetProgress.currentMissionRewards.SelectArray((r) => r.ToModel()),
                dto.widgetProgress.lastMissionRewards.SelectArray((r) => r.ToModel()));
        }
    }
}
