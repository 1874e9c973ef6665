/*
 * Album data access: sticker DTOs by id or by album and set, the set config for a sticker, adding
 * an amount to a sticker, reading an album's status and updating it from a DTO, and a try-get for
 * a view-only start time.
 */
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Status;

namespace BB.Features.Albums.Common
{
    public interface IAlbumFacade
    {
        StickerDto GetStickerDto(int stickerId);

        StickerDto[] GetStickerDtos(int albumId, int setId);

        SetConfigModel GetSetModel(int stickerId);

        void AddSticker(int id, long addedAmount);

        AlbumStatus GetStatus(int albumId);

        void UpdateAlbumStatus(AlbumStatusDto dto);

        bool TryGetViewOnlyInTime(int albumId, out System.DateTime startTime);
    }
}
