/*
 * Payload for opening a drawing. It carries game data, the drawing, editor settings, painters map,
 * brag info, the gallery user, feature lists for adding or running out of coloring items, the
 * tutorial flag and the mission.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetDrawingDataResponseDto : SaveUpResponseDto
    {
        public ColoringGameDataDto gameData;
        public ColoringDrawingDto drawing;
        public ColoringEditorDto editor;
        public BragInfoDto bragInfo;
        /// <summary>
        /// When a drawing is later synced, submitted or closed, the service sends the ids of areas
        /// flagged IsAutoPainted separately from the full area list.
        /// </summary>
        public ColoringDrawingAreaDto[] autoPaintedAreas;
        public ColoringGalleryUserDto galleryUser;
        public ColoringPaintersMapDto paintersMap;
        public FeatureDto[] featuresAddColoringItem;
        public FeatureDto[] featuresOutOfColoringItem;
        public bool isTutorialActive;
        public ColoringMissionDto mission;
    }
}
