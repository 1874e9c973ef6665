/*
 * One gallery player: id, name, avatar, frame id and a possibly absent time of their last
 * submitted drawing.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGalleryUserDto
    {
        public string userId;
        public string userName;
        public UserAvatarDto avatar;
        public int frameId;
        public long? lastDrawingSubmittedDate;
    }
}
