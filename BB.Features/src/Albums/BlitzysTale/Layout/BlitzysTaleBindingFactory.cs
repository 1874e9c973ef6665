/*
 * Builds the data-view bindings that fill album scroll lists. Each method creates a pooled item
 * cache and an object pool whose factory builds one view for the current album. It registers that
 * pool under a concrete view type and binds a view-model type to the same view type. Template
 * paths are resolved inside the pool factories, so the session's AlbumId is read when the pool
 * creates an item, not when the binding is built. Each pool is limited by the capacity the caller
 * passes in.
 */
using BB.Assets;
using BB.Features.Albums.BlitzysTale.Stickers.Views;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.BlitzysTale.Layout
{
    internal class BlitzysTaleBindingFactory : IAlbumBindingFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly AlbumSession _albumSession;
        private readonly IStickerContainerTemplateViewFactory _stickerContainerTemplateViewFactory;

        public BlitzysTaleBindingFactory(IUiFactory uiFactory, AlbumSession albumSession,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IStickerContainerTemplateViewFactory stickerContainerTemplateViewFactory)
        {
            _uiFactory = uiFactory;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _albumSession = albumSession;
            _stickerContainerTemplateViewFactory = stickerContainerTemplateViewFactory;
        }

        /// <summary>
        /// Every item comes from the album's main sticker template and then gets viewConfig and
        /// size. Both values are captured by the lambda, so all items from this pool share them.
        /// </summary>
        public IDataViewBinding CreateSet(StickerViewElementsVisualizationConfig viewConfig, Size size, int capacity)
        {
            var itemCache = new PooledScrollItemCache();
            var pool = new ObjectPool<IScrollItem>(() =>
                _uiFactory
                    .Create<IScrollItemStickerTemplateView>(
                        _albumResourcesPathResolver.GetStickerMainTemplatePath(_albumSession.AlbumId),
                        true)
                    .WithConfig(viewConfig).WithSize(size), capacity);
            // The pool is registered under the same concrete view type that is bound to
            // StickerViewModel below, so the binding and the cache refer to one item type.
            itemCache
                .RegisterPool<BlitzyTaleScrollItemStickerTemplateView>(pool);
            var binding = new DataViewBinding(itemCache);
            binding.Bind<StickerViewModel, BlitzyTaleScrollItemStickerTemplateView>();

            return binding;
        }

        /// <summary>
        /// Items here are sticker-plus-description containers made by the container template
        /// factory. stickerSize scales the inner sticker, and containerSize sets the outer bounds.
        /// </summary>
        public IDataViewBinding CreateStickerInfo(StickerViewElementsVisualizationConfig viewConfig, Size stickerSize, Size containerSize, int capacity)
        {
            var itemCache = new PooledScrollItemCache();
            var pool = new ObjectPool<IScrollItem>(() =>
                _stickerContainerTemplateViewFactory.CreateScrollItem(_albumSession.AlbumId, viewConfig)
                    .WithSizes(stickerSize, containerSize), capacity);
            itemCache
                .RegisterPool<BlizysTaleScrollItemStickerContainerTemplateView>(pool);
            var binding = new DataViewBinding(itemCache);
            binding.Bind<StickerViewModel, BlizysTaleScrollItemStickerContainerTemplateView>();

            return binding;
        }

        /// <summary>
        /// Select-sticker items take no config or size; each one is built from the album's
        /// select-sticker template as it is.
        /// </summary>
        public IDataViewBinding CreateSelectSticker(int capacity)
        {
            var itemCache = new PooledScrollItemCache();
            var pool = new ObjectPool<IScrollItem>(() => _uiFactory.Create<ISelectStickerTemplateView>(
                    _albumResourcesPathResolver.GetSelectStickerTemplatePath(_albumSession.AlbumId), true), capacity);
            itemCache
                .RegisterPool<SelectStickerTemplateView>(pool);
            var binding = new DataViewBinding(itemCache);
            binding.Bind<SelectStickerViewModel, SelectStickerTemplateView>();

            return binding;
        }
    }
}
