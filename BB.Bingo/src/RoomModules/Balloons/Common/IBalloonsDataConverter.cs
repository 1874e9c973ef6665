/*
 * Converts balloon DTOs into models and a uuid into a collected request. Module DTOs give the info
 * model, the round model and the pre-round BFF models, and reward DTOs give the summary model. The
 * summary model, the round model and the uuid array may be null, and the appearance DTO passed in
 * may itself be null. The info model, the BFF model array and the request are all non-null.
 */
using JetBrains.Annotations;
using BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal interface IBalloonsDataConverter
    {
        [NotNull]
        BalloonsInfoModel ConvertToInfoModel([NotNull] BalloonsModuleDto moduleDto);
        
        [CanBeNull]
        BalloonsSummaryModel ConvertToSummaryModel([NotNull] RewardDto[] rewardViews);

        [CanBeNull]
        BalloonsRoundModel ConvertToRoundModel([NotNull] BalloonsModuleDto dto);
        
        [NotNull]
        BalloonBffModel[] ConvertToBalloonPreRoundModels([NotNull] BalloonsModuleDto dto);

        [CanBeNull]
        string[] ConvertToBalloonUuids([CanBeNull] BalloonsAppearanceDto dto);

        [NotNull]
        BalloonsCollectedRequest ConvertToBalloonCollectedRequest([NotNull] string uuid);
    }
}
