/*
 * Numbers each sticker's title, e.g. index 3 with title X gives "3. X".
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Album4.Models
{
    class Album4StickerViewModel : StickerViewModel
    {
        public override string Title => $"{StickerIndex}. {base.Title}";
    }
}
