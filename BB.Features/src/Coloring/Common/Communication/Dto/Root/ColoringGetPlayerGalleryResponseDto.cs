/*
 * A player's gallery: short drawing summaries, returned with a painters map and brag info.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetPlayerGalleryResponseDto : SaveUpResponseDto
    {
        public ColoringDrawingShortDto[] drawings;
        public ColoringPaintersMapDto paintersMap;
        public BragInfoDto bragInfo;
    }
}
