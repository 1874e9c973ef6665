/*
 * Builds the content view shown when a sticker is given as a reward. Create resolves a template
 * path from the album id and reward destination and turns the options into a sticker view model.
 * It then constructs a new StickerRewardView with the injected game and loaders and hands it the
 * path, the model and the requested size.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Albums.Common.Stickers
{
    internal class StickerRewardViewFactory : IStickerRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IStickerViewFactory _stickerViewFactory;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IStickerViewModelsFactory _stickerViewModelsFactory;

        public StickerRewardViewFactory(
            Game game,
            IRemoteResourceLoader remoteResourceLoader,
            IStickerViewFactory stickerViewFactory,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IStickerViewModelsFactory stickerViewModelsFactory)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _stickerViewFactory = stickerViewFactory;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _stickerViewModelsFactory = stickerViewModelsFactory;
        }

        public IContentView Create(AlbumStickerOptions options, Size size, RewardDestination destination = RewardDestination.Default)
        {
            var albumId = options.AlbumId;
            // The destination defaults to RewardDestination.Default, so callers that omit it get
            // that destination's template for the album.
            var templatePath = _albumResourcesPathResolver.GetStickerRewardTemplatePath(albumId, destination);

            var stickerViewModel = _stickerViewModelsFactory.Create(options);

            var view = new StickerRewardView(_game, _remoteResourceLoader, _stickerViewFactory);
            view.SetData(templatePath, stickerViewModel, size);

            return view;
        }
    }
}
