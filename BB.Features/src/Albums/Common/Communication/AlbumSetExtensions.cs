/*
 * Converts a set's wire config into a SetConfigModel, copying id, name, frame color and sticker
 * DTOs unchanged.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Communication
{
    public static class AlbumSetExtensions
    {
        public static SetConfigModel ToModel(this SetConfigDto model)
        {
            return new SetConfigModel(
                model.set_id,
                model.name,
                model.frame_color,
                model.stickers);
        }
    }
}
