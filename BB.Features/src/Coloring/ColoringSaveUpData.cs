/*
 * Save-up data for coloring: the base id plus a pack id and a gallery user id, each null when the
 * navigation options lack it.
 */
namespace BB.Features.Coloring
{
    using BB.Features.SaveUpGame;

    public class ColoringSaveUpData : SaveUpData
    {
        public readonly int? PackId;
        public readonly string GalleryUserId;

        public ColoringSaveUpData(int id, int? packId, string galleryUserId) : base(id)
        {
            PackId = packId;
            GalleryUserId = galleryUserId;
        }
    }
}
