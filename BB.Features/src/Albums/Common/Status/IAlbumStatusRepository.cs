/*
 * Album status store with separate Add and Update methods, TryGet by album id, and Clear.
 */
namespace BB.Features.Albums.Common.Status
{
    internal interface IAlbumStatusRepository
    {
        void Add(AlbumStatusModel model);

        void Update(AlbumStatusModel model);

        bool TryGet(int albumId, out AlbumStatusModel model);

        void Clear();
    }
}
