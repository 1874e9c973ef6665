/*
 * Reply listing friends for a coloring, each as a gallery user entry.
 */
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetPlayersResponseDto : SaveUpResponseDto
    {
        public ColoringGalleryUserDto[] friends;
    }
}
