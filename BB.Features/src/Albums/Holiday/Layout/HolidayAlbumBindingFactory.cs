/*
 * Builds the data-to-view bindings that the holiday album's scrolling lists use. Each public
 * method makes a PooledScrollItemCache, registers one ObjectPool per view type in it, and wraps it
 * in a DataViewBinding that maps each view-model type to the view type whose pool was registered.
 * The pooled views get their template paths from the resolver, keyed by the album id that the
 * shared AlbumSession holds when the pool creates a view.
 */
using BB.Assets;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Holiday.Layout
{
    internal class HolidayAlbumBindingFactory : IAlbumBindingFactory
    {
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly AlbumSession _albumSession;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IStickerContainerTemplateViewFactory _stickerContainerTemplateViewFactory;

        public HolidayAlbumBindingFactory(Game game, IUiFactory uiFactory, AlbumSession albumSession, 
            IAlbumResourcesPathResolver albumResourcesPathResolver, IStickerContainerTemplateViewFactory stickerContainerTemplateViewFactory)
        {
            _game = game;
            _uiFactory = uiFactory;
            _albumSession = albumSession;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _stickerContainerTemplateViewFactory = stickerContainerTemplateViewFactory;
        }

        public IDataViewBinding CreateSet(StickerViewElementsVisualizationConfig viewConfig, Size size, int capacity)
        {
            // The cache keeps one pool per concrete view type, and the binding below looks views
            // up by that type.
            var stickerTemplateViewCache = new PooledScrollItemCache();
            // The factory runs each time the pool needs a new view. It loads the main sticker
            // template for the session's current album and applies the given config and size. The
            // capacity argument is passed to the pool.
            var stickerTemplateViewPool = new ObjectPool<IScrollItem>(
                () => _uiFactory.Create<IScrollItemStickerTemplateView>(_albumResourcesPathResolver.GetStickerMainTemplatePath(_albumSession.AlbumId), true)
                    .WithConfig(viewConfig).WithSize(size), capacity);
            // The pool is registered under HolidayAlbumScrollItemStickerTemplateView. That is the
            // type that the StickerViewModel binding below names, so the two must stay in step.
            stickerTemplateViewCache.RegisterPool<HolidayAlbumScrollItemStickerTemplateView>(stickerTemplateViewPool);

            // Empty placeholder views need only the game instance. This pool is given capacity 0
            // rather than the caller's capacity.
            var emptyTemplateViewPool = new ObjectPool<IScrollItem>(() => new EmptyStickerTemplateView(_game), 0);
            stickerTemplateViewCache.RegisterPool<EmptyStickerTemplateView>(emptyTemplateViewPool);

            var dataBinding = new DataViewBinding(stickerTemplateViewCache);
            // A StickerViewModel is shown with a holiday sticker template view, and an
            // EmptyStickerViewModel is shown with an empty placeholder. Both kinds can appear in
            // one list, as the table formatter produces.
            dataBinding.Bind<StickerViewModel, HolidayAlbumScrollItemStickerTemplateView>();
            dataBinding.Bind<EmptyStickerViewModel, EmptyStickerTemplateView>();
            return dataBinding;
        }

        public IDataViewBinding CreateStickerInfo(StickerViewElementsVisualizationConfig viewConfig, Size stickerSize, Size containerSize, int capacity)
        {
            var stickerInfoContainerCache = new PooledScrollItemCache();
            // Unlike the set list, these views come from the container template factory and get
            // two sizes: one for the sticker and one for its container.
            var pool = new ObjectPool<IScrollItem>(
                () => _stickerContainerTemplateViewFactory
                    .CreateScrollItem(_albumSession.AlbumId, viewConfig)
                    .WithSizes(stickerSize, containerSize), capacity);

            stickerInfoContainerCache.RegisterPool<HolidayAlbumScrollItemStickerContainerTemplateView>(pool);

            var dataBinding = new DataViewBinding(stickerInfoContainerCache);
            dataBinding.Bind<StickerViewModel, HolidayAlbumScrollItemStickerContainerTemplateView>();
            return dataBinding;
        }

        public IDataViewBinding CreateSelectSticker(int capacity)
        {
            var cache = new PooledScrollItemCache();
            var pool = new ObjectPool<IScrollItem>(
                () => _uiFactory.Create<ISelectStickerTemplateView>(_albumResourcesPathResolver.GetSelectStickerTemplatePath(_albumSession.AlbumId), true),
                capacity);

            cache.RegisterPool<SelectStickerTemplateView>(pool);

            var dataBinding = new DataViewBinding(cache);
            dataBinding.Bind<SelectStickerViewModel, SelectStickerTemplateView>();
            return dataBinding;
        }
    }
}
