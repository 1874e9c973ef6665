/*
 * Builds sticker container views for album screens, either empty for an album id or filled with a
 * completed sticker taken from a reward. Each container is created at once, and an album-specific
 * info panel is then loaded as a resource in the background and attached later on the game's
 * context. The album id picks the panel type: Holiday and Album4 share the holiday panel,
 * BlitzysTale has its own, and any other id is rejected. Scroll-list items take a separate path,
 * built directly from template paths as dedicated view types with no background load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.BlitzysTale.Stickers.Views;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Albums
{
    [UsedImplicitly]
    public class StickerContainerTemplateViewFactory : IStickerContainerTemplateViewFactory
    {
        /// <summary>
        /// Passed to every view constructor, and also used as the context that the info panel is
        /// marshalled onto.
        /// </summary>
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly IAlbumResourcesPathResolver _resourcesPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStickerViewModelsFactory _stickerViewModelsFactory;
        private readonly IAlbumTextProvider _albumTextProvider;

        public StickerContainerTemplateViewFactory(Game game, IUiFactory uiFactory, IAlbumResourcesPathResolver resourcesPathResolver, ICreateResourceCommand createResourceCommand, IStickerViewModelsFactory stickerViewModelsFactory, IAlbumTextProvider albumTextProvider)
        {
            _game = game;
            _uiFactory = uiFactory;
            _resourcesPathResolver = resourcesPathResolver;
            _createResourceCommand = createResourceCommand;
            _stickerViewModelsFactory = stickerViewModelsFactory;
            _albumTextProvider = albumTextProvider;
        }

        public IStickerContainerTemplateView Create(int albumId, StickerViewElementsVisualizationConfig config, Size size = default)
        {
            return CreateInternal(albumId, config, size);
        }

        /// <summary>
        /// The album comes from rewardModel.Options.AlbumId, not from a parameter. The view model
        /// is built as completed and takes its IsNew flag from the same options. SetData is called
        /// straight after creation, while the info panel load may still be pending.
        /// </summary>
        public IStickerContainerTemplateView Create(RewardModel rewardModel, StickerViewElementsVisualizationConfig config, Size size = default)
        {
            StickerViewModel stickerViewModel = _stickerViewModelsFactory.CreateCompleted(rewardModel);
            stickerViewModel.IsNew = rewardModel.Options.IsNew;
            IStickerContainerTemplateView templateView = CreateInternal(rewardModel.Options.AlbumId, config, size);
            templateView.SetData(stickerViewModel);
            return templateView;
        }

        /// <summary>
        /// Holiday and Album4 share one view. BlitzysTale also needs an info description template.
        /// Any other album id throws.
        /// </summary>
        public IStickerContainerTemplateView CreateScrollItem(int albumId, StickerViewElementsVisualizationConfig config)
        {
            string stickerTemplatePath = _resourcesPathResolver.GetStickerMainTemplatePath(albumId);
            // Example: albumId equal to AlbumId.Album4 gives the holiday scroll item view, built
            // from Album4's own main template path.
            switch ((AlbumId) albumId)
            {
                case AlbumId.Holiday:
                case AlbumId.Album4:
                    return new HolidayAlbumScrollItemStickerContainerTemplateView(_game, _uiFactory, stickerTemplatePath, config);
                case AlbumId.BlitzysTale:
                    string stickerInfoTemplatePath = _resourcesPathResolver.GetStickerInfoDescriptionPath(albumId);
                    return new BlizysTaleScrollItemStickerContainerTemplateView(_game, _uiFactory, stickerTemplatePath, stickerInfoTemplatePath, config);
                default:
                    throw new ArgumentOutOfRangeException(nameof(albumId));
            }
        }

        /// <summary>
        /// The container is returned right away. Its info panel is loaded in the background, and
        /// the container may be shown without it.
        /// </summary>
        private IStickerContainerTemplateView CreateInternal(int albumId, StickerViewElementsVisualizationConfig config, Size size)
        {
            var templateView = new StickerContainerTemplateView(_game, config, size);
            // An album id outside the three handled ones makes CreateStickerInfoViewAsync throw
            // inside this async method. The exception is therefore stored in the returned task
            // instead of escaping, and the container is still returned.
            AddStickerInfoViewAsync(templateView, albumId).AvoidUnobserved();
            return templateView;
        }

        /// <summary>
        /// If the container was disposed while loading, the loaded view is disposed instead of
        /// being added. Otherwise it is added on the game context through the marshaller. A failed
        /// load adds nothing.
        /// </summary>
        private async Task AddStickerInfoViewAsync(StickerContainerTemplateView templateView, int albumId)
        {
            OperationResult<IStickerInfoTemplateView> createViewOperation = await CreateStickerInfoViewAsync(albumId);
            if (createViewOperation.IsCompleted)
            {
                // Once the load succeeds, this method owns the loaded view until it hands it over.
                // The view is either disposed here, because the container is already gone, or
                // passed to the container.
                if (templateView.IsDisposed)
                {
                    createViewOperation.Result.Dispose();
                }
                else
                {
                    // The marshalled call is not awaited, so the container gains its info panel
                    // only when the game's context runs this delegate.
                    ContextMarshaller.MarshalAsync(_game, () => { templateView.AddStickerInfoView(createViewOperation.Result); });
                }
            }
        }

        /// <summary>
        /// Example: AlbumId.Album4 loads a HolidayAlbumStickerInfoTemplateView, the same panel type
        /// as Holiday, while BlitzysTale loads a BlitzyTaleStickerInfoTemplateView.
        /// </summary>
        private Task<OperationResult<IStickerInfoTemplateView>> CreateStickerInfoViewAsync(int albumId)
        {
            // Both album groups load their info view from the main sticker template path.
            string stickerTemplatePath = _resourcesPathResolver.GetStickerMainTemplatePath(albumId);
            switch ((AlbumId) albumId)
            {
                case AlbumId.Holiday:
                case AlbumId.Album4:
                    return CreateStickerInfoViewAsync<HolidayAlbumStickerInfoTemplateView>(stickerTemplatePath);
                case AlbumId.BlitzysTale:
                    return CreateStickerInfoViewAsync<BlitzyTaleStickerInfoTemplateView>(stickerTemplatePath);
                default:
                    throw new ArgumentOutOfRangeException(nameof(albumId));
            }
        }

        /// <summary>
        /// The type constraint lets a typed resource result be rewrapped as an OperationResult of
        /// the shared interface, so both album groups can share one caller.
        /// </summary>
        private async Task<OperationResult<IStickerInfoTemplateView>> CreateStickerInfoViewAsync<TResource>(string templatePath) where TResource : IStickerInfoTemplateView
        {
            // CancellationToken.None means the load always runs to its end, even if the container
            // is disposed in the meantime. This is why AddStickerInfoViewAsync checks IsDisposed
            // after the await.
            OperationResult<TResource> resourceOperation = await _createResourceCommand.ExecuteAsync<TResource>(templatePath, DownloadSettings.Default, CancellationToken.None);
            // A failed load becomes an empty result, so the caller checks IsCompleted rather than
            // catching an exception.
            return resourceOperation.IsCompleted
                ? new OperationResult<IStickerInfoTemplateView>(resourceOperation.Result)
                : new OperationResult<IStickerInfoTemplateView>();
        }
    }
}
