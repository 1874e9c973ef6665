/*
 * Payload for opening the studio. It carries game data, studio pages and a painters map, plus
 * feature lists for adding coloring items, opening the studio and donation.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetStudioDataResponseDto : SaveUpResponseDto
    {
        public ColoringGameDataDto gameData;
        public ColoringStudioDto studio;
        public ColoringPaintersMapDto paintersMap;
        public FeatureDto[] featuresAddColoringItem;
        public FeatureDto[] featuresStudioOpen;
        public FeatureDto[] featuresDonation;
    }
}
