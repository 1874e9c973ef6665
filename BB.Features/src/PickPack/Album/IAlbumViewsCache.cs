/*
 * Disposable cache of stage reward views and sticker views, each held in a settable dictionary
 * keyed by int.
 */
using BB.Features.PickPack.Views.Cards;
using System;
using System.Collections.Generic;

namespace BB.Features.PickPack.Album
{
    internal interface IAlbumViewsCache : IDisposable
    {
        IDictionary<int, IStageRewardView> StageRewardsViews { get; set; }

        IDictionary<int, IAlbumStickerView> StickerViews { get; set; }
    }
}
