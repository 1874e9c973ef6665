/*
 * Payload of the craft/open call that CraftConverter turns into a CraftOpenGameModel. Map may be
 * null, and then no progress pass is built. When it is present, its progress is replaced by values
 * taken from progress.
 */
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Market.Common.Communication.Dto;
using BB.Features.SaveUpGame.Common.Dto;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Dtos;

namespace BB.Features.Craft.Common.Communication.Contract
{
    internal class CraftOpenResponseDto : SaveUpResponseDto
    {
        public CraftGameDataDto gameData;
        public CraftInventoryDto inventory;
        /// <summary>
        /// Must be present whenever map is set, because the converter reads its attempt, round and
        /// tier into map.progress.
        /// </summary>
        public CraftProgressDto progress;
        public ProgressPassDto map;
        public CraftRoundDto currentRound;
        public MarketDto market;
        public FeatureDto[] featuresOpen;
        public bool showTutorial;
    }
}
