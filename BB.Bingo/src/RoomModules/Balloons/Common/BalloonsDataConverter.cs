/*
 * Maps the balloons module DTOs from the server into the feature's models and builds the outgoing
 * collected request. Rewards become models through RewardDataConverter. The null-conditional calls
 * let a missing reward list or item array come through as null.
 */
using BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal class BalloonsDataConverter : IBalloonsDataConverter
    {
        public BalloonsInfoModel ConvertToInfoModel(BalloonsModuleDto dto) =>
            new BalloonsInfoModel(dto.gameData.skinName);

        public BalloonsSummaryModel ConvertToSummaryModel(RewardDto[] rewardViews) =>
            new BalloonsSummaryModel(rewardViews?.SelectArray(x => RewardDataConverter.ToModel(x)));

        public BalloonsRoundModel ConvertToRoundModel(BalloonsModuleDto dto)
        {
            // A module without balloon data yields no round model, which leaves the info
            // provider's IsRoundConfigured false.
            if (dto.balloonsData == null)
                return null;

            var models = dto.balloonsData.SelectArray(b => new BalloonModel(
                b.balloonUuid,
                b.routeNumber,
                b.skinName,
                b.durationMs,
                b.rewardViews.SelectArray(r => RewardDataConverter.ToModel(r))));

            // The tutorial is enabled only when the server reports it has not been seen.
            return new BalloonsRoundModel(models, !dto.tutorialIsSeen);
        }

        public BalloonBffModel[] ConvertToBalloonPreRoundModels(BalloonsModuleDto dto) =>
            dto.itemsOnCards?.SelectArray(roundDto => new BalloonBffModel(roundDto.modeId, roundDto.skinName));

        public string[] ConvertToBalloonUuids(BalloonsAppearanceDto dto) =>
            dto.appearances.SelectArray(b => b.balloonUuid);

        /// <summary>
        /// The request carries a one-element clickedBalloons array holding just the given uuid.
        /// </summary>
        public BalloonsCollectedRequest ConvertToBalloonCollectedRequest(string balloonUuid) =>
            new BalloonsCollectedRequest
            {
                clickedBalloons = new[] { new BalloonDto { balloonUuid = balloonUuid } }
            };
    }
}
