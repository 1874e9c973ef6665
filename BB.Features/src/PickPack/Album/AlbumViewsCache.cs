/*
 * Owns the sticker views and stage reward views, keyed by id, that stage views borrow and
 * reparent. Replacing either dictionary through its setter, or disposing the cache, detaches every
 * view in the old dictionary, disposes it and empties it.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.PickPack.Views.Cards;
using BB.Utils;
using Monosyne.Components;

namespace BB.Features.PickPack.Album
{
    internal class AlbumViewsCache : IAlbumViewsCache
    {
        private IDictionary<int, IStageRewardView> _stageRewardViews =
            new Dictionary<int, IStageRewardView>();

        public IDictionary<int, IStageRewardView> StageRewardsViews
        {
            get => _stageRewardViews;
            set
            {
                // Assigning the same dictionary instance again disposes and empties it before
                // storing it.
                ResetViews(_stageRewardViews);
                _stageRewardViews = value;
            }
        }

        private IDictionary<int, IAlbumStickerView> _stickerViews = new Dictionary<int, IAlbumStickerView>();
        public IDictionary<int, IAlbumStickerView> StickerViews
        {
            get => _stickerViews;
            set
            {
                ResetViews(_stickerViews);
                _stickerViews = value;
            }
        }

        public void Dispose()
        {
            ResetViews(_stickerViews);
            ResetViews(_stageRewardViews);
        }

        /// <summary>
        /// Views are detached before disposal so no disposed view stays in a scene parent.
        /// </summary>
        private static void ResetViews<T>(IDictionary<int, T> views)
            where T : IContentView
        {
            views.Values.ForEach(v =>
            {
                if (v.HasParent())
                    v.RemoveFromParent();
                v.Dispose();
            });
            views.Clear();
        }
    }
}
