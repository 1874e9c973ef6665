using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Doors.Common
{
    /// <summary>
    /// Builds the doors models from the room's module data (DoorsInfoProvider): the skin from the
    /// first payload, the round's bar and card items from either payload, the mini game from the
    /// summary.
    /// </summary>
    internal static class DoorsDataConverter
    {
        public static DoorsInfoModel ToInfoModel(DoorsInitDto dto)
        {
            return new DoorsInfoModel(dto.skinName);
        }

        public static DoorsRoundModel ToRoundModel(DoorsDtoBase dto)
        {
            var roundBar = new RoundBarModel(
                dto.progressBarSize,
                dto.progressBarValue,
                ToRewardModels(dto.progressBarRewards?.current),
                ToRewardModels(dto.progressBarRewards?.old));

            return new DoorsRoundModel(dto.itemsOnCards.ToRoundItemsModels(), roundBar);
        }

        /// <summary>
        /// A step counts as promo when the bar carries old (crossed-out) rewards, as the round bar's
        /// promo chest does.
        /// </summary>
        public static DoorsMiniGameModel ToMiniGameModel(DoorsSummaryDto dto)
        {
            var isPromo = dto.progressBarRewards?.old?.Length > 0;
            var steps = dto.steps.SelectArray(step => new DoorsMiniGameStepModel(step.multiplier, step.rewardState, isPromo));
            var levels = dto.doors.SelectArray(level => new DoorsMiniGameLevelModel(
                level.level,
                level.doors.SelectArray(door => new DoorsMiniGameLevelItemModel(door.current, door.old))));

            return new DoorsMiniGameModel(dto.timeLimit, steps, levels);
        }

        private static RewardModel[] ToRewardModels(RewardDto[] dtos)
        {
            return dtos == null ? new RewardModel[0] : dtos.SelectArray(reward => reward.ToModel());
        }
    }
}
