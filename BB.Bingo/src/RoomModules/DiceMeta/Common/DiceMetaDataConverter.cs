/*
 * Turns the dice meta section of the server modules payload into the models the rest of the dice
 * meta feature reads. ToInfoModel builds the event-level model from the challenge id, the BFF
 * badge flag and the timer as a DateTime. ToRoundModel builds the per-round model from the items
 * on cards, the progress numbers and the collected item counts. The module info provider calls
 * both on the same DTO during Collect.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using BB.Bingo.RoomModules.DiceMeta.RoundSummary;
using BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    internal static class DiceMetaDataConverter
    {
        public static DiceMetaInfoModel ToInfoModel(DiceMetaDto dto)
        {
            return new DiceMetaInfoModel(dto.meta_challenge_id, dto.add_bff_badge, dto.timer.ToDateTime());
        }

        public static DiceMetaRoundModel ToRoundModel(DiceMetaDto dto)
        {
            // A missing collectedItems gives a null count model, but itemsProgress has no such
            // check and must be present.
            return new DiceMetaRoundModel(
                RoundItemsModelConverter.ToRoundItemsModels(dto.itemsOnCards),
                ConvertToItemsProgressModel(dto.itemsProgress),
                dto.collectedItems != null ? ConvertToItemsCountModel(dto.collectedItems) : null);
        }

        private static DiceMetaItemsProgressModel ConvertToItemsProgressModel(
            DiceMetaItemsProgressDto dto)
        {
            // Example: max 100, itemsProgressBeforeRound 80 and totalPointsFromRound 50 give (50 +
            // 80) / 100; dto.max is the divisor, so it must be nonzero.
            var calculatedDice = (dto.totalPointsFromRound + dto.itemsProgressBeforeRound) / dto.max;
            var calculatedProgress = dto.dice - calculatedDice;
            return new DiceMetaItemsProgressModel(
                dto.value,
                dto.max,
                dto.dice,
                dto.totalPointsFromRound,
                dto.itemsProgressBeforeRound,
                calculatedDice,
                calculatedProgress);
        }

        private static DiceMetaItemsCountModel ConvertToItemsCountModel(CollectedItemsDto dto)
        {
            // Maps the server size names onto item types: small to Normal, medium to Big, large to
            // Super, extra_large to Mega.
            return new DiceMetaItemsCountModel(
                new Dictionary<DiceMetaItemType, int>
                {
                    [DiceMetaItemType.Normal] = dto.small,
                    [DiceMetaItemType.Big] = dto.medium,
                    [DiceMetaItemType.Super] = dto.large,
                    [DiceMetaItemType.Mega] = dto.extra_large,
                });
        }
    }
}
