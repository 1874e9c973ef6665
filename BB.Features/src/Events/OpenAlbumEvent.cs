/*
 * An event carrying an album id, cast from the raw int at construction without any range check.
 */
using BB.Controllers;
using BB.Features.Albums;

namespace BB.Features.Events
{
    internal class OpenAlbumEvent : IEvent
    {
        public readonly AlbumId AlbumId;

        public OpenAlbumEvent(int albumId)
        {
            AlbumId = (AlbumId) albumId;
        }
    }
}
