/*
 * Builds the room's bee models from the server DTO in two pure mappings: an info model from the
 * skin name and tooltip flag, and a mini game model from the counters, maps, progress, tutorial
 * fields and an optional purchase feature made by the feature factory. Each map's milestones and
 * side milestones are sorted by value, which lets later code take the last milestone as the final
 * one.
 */
using System.Linq;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Bee.Common
{
    /// <summary>
    /// Maps the server's bee module data into the room's info and mini game models.
    /// </summary>
    internal class BeeDataConverter : IBeeDataConverter
    {
        private readonly IFeatureFactory _featureFactory;

        public BeeDataConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public BeeInfoModel ToInfoModel(BeeDto dto)
        {
            return new BeeInfoModel(dto.skinName, dto.isRewardsTooltipActive);
        }

        public BeeMiniGameModel ToMiniGameModel(BeeDto dto)
        {
            return new BeeMiniGameModel(
                dto.livesCount,
                dto.previousLivesCount,
                dto.currentMilestoneValue,
                dto.previousMilestoneValue,
                ToMapModel(dto.currentMap),
                dto.oldMap == null ? null : ToMapModel(dto.oldMap),
                dto.isBigWinReached,
                dto.isBoostActive,
                dto.progressPoints?.progress ?? 0,
                dto.progressPoints?.additionalProgress ?? 0,
                dto.isTutorialShouldBeShowed,
                dto.tutorialDisplayDurationMs,
                dto.purchaseFeature == null ? null : _featureFactory.Create(dto.purchaseFeature));
        }

        private static BeeMapModel ToMapModel(BeeProgressMapDto dto)
        {
            return new BeeMapModel(
                (dto.milestones ?? new BeeMapMilestoneDto[0])
                    .OrderBy(m => m.startValue)
                    .Select(m => new BeeMilestoneModel(m.id, m.startValue, m.endValue, m.rewards.SelectArray(r => r.ToModel())))
                    .ToArray(),
                (dto.additionalMilestones ?? new BeeMapAdditionalMilestoneDto[0])
                    .OrderBy(m => m.value)
                    .Select(m => new BeeAdditionalMilestoneModel(m.value, m.type, m.rewards.SelectArray(r => r.ToModel())))
                    .ToArray());
        }
    }
}
