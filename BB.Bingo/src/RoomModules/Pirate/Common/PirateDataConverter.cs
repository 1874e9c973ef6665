/*
 * Converts the pirate DTOs received from the server into feature models. Any missing nested
 * section becomes a zero size, an empty reward list or a null tooltip instead of causing a
 * failure.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    /// <summary>
    /// Maps the server's pirate section onto the feature's models.
    /// </summary>
    internal class PirateDataConverter : IPirateDataConverter
    {
        /// <summary>
        /// A null tooltip stays null in the info model; otherwise its show, timeout and minMode
        /// values are copied as they are.
        /// </summary>
        public PirateInfoModel ToInfoModel(PirateDto dto) =>
            new PirateInfoModel(dto.skinName,
                dto.tooltip == null ? null : new PirateBcsWidgetTooltipModel(dto.tooltip.show, dto.tooltip.timeout, dto.tooltip.minMode));

        /// <summary>
        /// Without progressBarOld, the old bar is built from the current one, so both bars match.
        /// The tier numbers are passed through unchanged.
        /// </summary>
        public PirateRoundModel ToRoundModel(PirateDto dto) =>
            new PirateRoundModel(ToRoundBar(dto.progressBarCurrent), ToRoundBar(dto.progressBarOld ?? dto.progressBarCurrent), dto.tierCurrent, dto.tierOld);

        /// <summary>
        /// A tier's reward is the first of its map rewards.
        /// </summary>
        public PirateMinigameModel ToMiniGameModel(PirateMinigameDto dto) =>
            new PirateMinigameModel(
                new PirateMinigameMapProgressBarModel(dto.map?.size ?? 0, dto.map?.progress ?? 0, ToRewards(dto.mapRewards)),
                ToRewards(dto.pickedRewards),
                ToRewards(dto.nonPickedRewards),
                new PirateMinigameTimeLimitModel(dto.timeLimit?.beforePicks ?? 0, dto.timeLimit?.betweenPicks ?? 0),
                (dto.tiers ?? new PirateTierDto[0]).Select(t => new PirateTierModel(t.number, ToRewards(t.mapRewards).FirstOrDefault())).ToArray());

        /// <summary>
        /// A null bar becomes size 0 with progress 0, and both reward lists of the bar are always
        /// empty here.
        /// </summary>
        private static RoundBarModel ToRoundBar(PirateProgressBarDto dto) =>
            new RoundBarModel(dto?.size ?? 0, dto?.progress ?? 0, new RewardModel[0], new RewardModel[0]);

        /// <summary>
        /// A null array gives an empty list. Each reward is converted with ToModel in its original
        /// order; for example, a tier whose map has three rewards gets the first of them.
        /// </summary>
        private static IReadOnlyList<RewardModel> ToRewards(RewardDto[] rewards) =>
            (rewards ?? new RewardDto[0]).Select(r => r.ToModel()).ToArray();
    }
}
