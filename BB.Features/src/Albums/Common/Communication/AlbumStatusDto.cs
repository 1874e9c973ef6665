/*
 * Pairs an album id with its AlbumStatus and a numeric view_only_start value.
 */
using BB.Features.Albums.Common.Status;

namespace BB.Features.Albums.Common.Communication
{
    public class AlbumStatusDto
    {
        public int album_id;
        public AlbumStatus status;
        public long view_only_start;
    }
}
