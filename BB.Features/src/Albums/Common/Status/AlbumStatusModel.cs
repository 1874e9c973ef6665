/*
 * Converts an AlbumStatusDto field by field into the read-only AlbumStatusModel, copying the album
 * id, status and view-only start unchanged.
 */
using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Status
{
    internal static class AlbumStatusDtoExtensions
    {
        public static AlbumStatusModel ToModel(this AlbumStatusDto dto)
        {
            return new AlbumStatusModel(dto.album_id, dto.status, dto.view_only_start);
        }
    }

    internal class AlbumStatusModel
    {
        public readonly int AlbumId;
        public readonly AlbumStatus Status;
        /// <summary>
        /// Holds the DTO's view_only_start exactly as received; no unit conversion is applied here.
        /// </summary>
        public readonly long ViewOnlyStart;

        public AlbumStatusModel(int albumId, AlbumStatus status, long viewOnlyStart)
        {
            AlbumId = albumId;
            Status = status;
            ViewOnlyStart = viewOnlyStart;
        }
    }
}
