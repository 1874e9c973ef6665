/*
 * Converts one Thanksgiving DTO into info, round, mini game, summary and boost models; only the
 * mini game conversion also needs the config.
 */
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    internal interface IThanksgivingDataConverter
    {
        ThanksgivingInfoModel ToInfoModel(ThanksgivingDto dto);
        ThanksgivingRoundModel ToRoundModel(ThanksgivingDto dto);
        ThanksgivingMiniGameModel ToMinigameModel(ThanksgivingDto dto, ThanksgivingConfig config);
        ThanksgivingSummaryModel ToSummaryModel(ThanksgivingDto dto);
        ThanksgivingBoostModel ToBoostModel(ThanksgivingDto dto);
        /// <summary>
        /// Computes a balanced progress value from a tier model, the current milestone number and
        /// raw progress.
        /// </summary>
        int CalculateBalancedProgress(ThanksgivingTierModel tierModel, int currentMilestoneNumber, int progress);
    }
}
