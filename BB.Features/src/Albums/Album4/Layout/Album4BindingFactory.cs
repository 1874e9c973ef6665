/*
 * Builds the data-view bindings that turn album 4 sticker view models into pooled scroll item
 * views. Each method creates a PooledScrollItemCache and registers an ObjectPool under a view
 * type. It then binds a view model type to that same view type, so the binding draws views from
 * the pool. Each pool factory reads the album id from the session when it creates an item, not
 * when the binding is built. Templates are loaded through the resources path resolver or the
 * container template view factory.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Assets;
using BB.Features.Albums.Album4.Models;
using BB.Features.Albums.Album4.Stickers.Views;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Common;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Album4.Layout
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Local")]
    class Album4BindingFactory : IAlbumBindingFactory
    {
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly AlbumSession _albumSession;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IStickerContainerTemplateViewFactory _stickerContainerTemplateViewFactory;

        public Album4BindingFactory(
            Game game,
            IUiFactory uiFactory,
            AlbumSession albumSession,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IStickerContainerTemplateViewFactory stickerContainerTemplateViewFactory)
        {
            _game = game;
            _uiFactory = uiFactory;
            _albumSession = albumSession;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _stickerContainerTemplateViewFactory = stickerContainerTemplateViewFactory;
        }

        /// <summary>
        /// Binds Album4StickerViewModel to sticker template views that are configured and sized
        /// with the given values, and binds EmptyStickerViewModel to plain empty slot views.
        /// </summary>
        public IDataViewBinding CreateSet(
            StickerViewElementsVisualizationConfig viewConfig, Size size, int capacity)
        {
            var scrollItemCache = new PooledScrollItemCache();
            var stickerPool = new ObjectPool<IScrollItem>(
                () => _uiFactory.Create<IScrollItemStickerTemplateView>(
                        _albumResourcesPathResolver.GetStickerMainTemplatePath(_albumSession.AlbumId),
                        true)
                    .WithConfig(viewConfig)
                    .WithSize(size)
            , capacity);
            // Registered under the same view type that Bind pairs with Album4StickerViewModel
            // below.
            scrollItemCache.RegisterPool<Album4ScrollItemStickerTemplateView>(stickerPool);

            // Empty slots are built directly from the game, with a pool capacity of 0 passed as
            // given.
            var emptySlotPool = new ObjectPool<IScrollItem>(() => new EmptyStickerTemplateView(_game), 0);
            scrollItemCache.RegisterPool<EmptyStickerTemplateView>(emptySlotPool);


            var binding = new DataViewBinding(scrollItemCache);
            binding.Bind<Album4StickerViewModel, Album4ScrollItemStickerTemplateView>();
            binding.Bind<EmptyStickerViewModel, EmptyStickerTemplateView>();

            return binding;
        }

        /// <summary>
        /// Binds Album4StickerViewModel to holiday album container views. The container factory
        /// builds them, and each gets both the sticker size and the container size.
        /// </summary>
        public IDataViewBinding CreateStickerInfo(
            StickerViewElementsVisualizationConfig viewConfig,
            Size stickerSize, Size containerSize, int capacity)
        {
            var scrollItemCache = new PooledScrollItemCache();
            var stickerPool = new ObjectPool<IScrollItem>(
                () => _stickerContainerTemplateViewFactory.CreateScrollItem(_albumSession.AlbumId, viewConfig)
                    .WithSizes(stickerSize, containerSize),
                capacity);
            scrollItemCache.RegisterPool<HolidayAlbumScrollItemStickerContainerTemplateView>(stickerPool);

            var binding = new DataViewBinding(scrollItemCache);
            binding.Bind<Album4StickerViewModel, HolidayAlbumScrollItemStickerContainerTemplateView>();

            return binding;
        }

        /// <summary>
        /// Binds SelectStickerViewModel to select sticker templates loaded from the album's select
        /// sticker path. These items get no config or size.
        /// </summary>
        public IDataViewBinding CreateSelectSticker(int capacity)
        {
            var scrollItemCache = new PooledScrollItemCache();
            var stickerPool = new ObjectPool<IScrollItem>(
                () => _uiFactory.Create<ISelectStickerTemplateView>(
                    _albumResourcesPathResolver.GetSelectStickerTemplatePath(_albumSession.AlbumId),
                    true)
                , capacity);
            scrollItemCache.RegisterPool<SelectStickerTemplateView>(stickerPool);


            var binding = new DataViewBinding(scrollItemCache);
            binding.Bind<SelectStickerViewModel, SelectStickerTemplateView>();

            return binding;
        }
    }
}
