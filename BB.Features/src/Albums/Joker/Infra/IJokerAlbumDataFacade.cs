/*
 * Joker album data access: SetData takes a GetDataResponse for an album id, and the other members
 * read a sticker model by id, all sticker models, and a set name by id.
 */
using System.Collections.Generic;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using Core;

namespace BB.Features.Albums.Joker.Infra
{
    internal interface IJokerAlbumDataFacade
    {
        void SetData(int albumId, GetDataResponse response);

        StickerViewModel GetStickerModel(int stickerId);

        IEnumerable<StickerViewModel> GetAllStickers();

        string GetSetNameById(int setId);
    }
}
