/*
 * Configuration of one set: id, name, frame color and sticker definitions, converted into a model
 * by ToModel.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class SetConfigDto
    {
        public int set_id;
        public string name;
        public FrameColor frame_color;
        public StickerDto[] stickers;
    }
}
