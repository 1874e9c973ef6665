/*
 * Reply to closing a drawing, built on the shared save-up response. It carries updated game data,
 * the drawing and a painters map.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringCloseDrawingResponseDto : SaveUpResponseDto
    {
        public ColoringGameDataDto gameData;
        public ColoringDrawingDto drawing;
        public ColoringPaintersMapDto paintersMap;
    }
}
