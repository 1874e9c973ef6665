/*
 * Holds three transition settings, for pages, stickers and appearing, as strings.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class AlbumConfigDto
    {
        public string pageTransition;
        public string stickersTransition;
        public string appearingTransition;
    }
}
