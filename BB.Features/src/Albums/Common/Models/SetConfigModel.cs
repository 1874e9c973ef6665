/*
 * Fixed description of one set: its id, name, frame color and sticker data. The fields are
 * readonly, but anyone holding the Stickers array can still change its elements.
 */
using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Models
{
    public class SetConfigModel
    {
        #region Fields

        public readonly int SetId;
        public readonly string Name;
        public readonly FrameColor FrameColor;
        public readonly StickerDto[] Stickers;

        #endregion

        #region Constructors

        public SetConfigModel(int setId, string name, FrameColor frameColor, StickerDto[] stickers)
        {
            SetId = setId;
            Name = name;
            FrameColor = frameColor;
            Stickers = stickers;
        }

        #endregion
    }
}
