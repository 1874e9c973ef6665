/*
 * Readonly result of a player gallery request. ColoringDrawingGalleryController reads only
 * Drawings, and an empty array makes it show the empty-gallery message.
 */
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Feed.Model;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringPlayerGalleryModel
    {
        public readonly ColoringDrawingBasicModel[] Drawings;
        public readonly FeedpostModel Feedpost;

        public ColoringPlayerGalleryModel(ColoringDrawingBasicModel[] drawings, FeedpostModel feedpost)
        {
            Drawings = drawings;
            Feedpost = feedpost;
        }
    }
}
