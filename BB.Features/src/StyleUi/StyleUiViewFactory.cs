/*
 * Creates style UI views in two ways. Remote views load their resource themselves and are stylized
 * once it arrives; other views are loaded here and stylized before they are returned. The async
 * path either goes through the preloader and the async UI factory, or validates the model and
 * downloads the resource, and then applies the style config. Any view that cannot be used is
 * disposed, and an empty OperationResult is returned instead.
 */
namespace BB.Features.StyleUi
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;

    using Common.Models;
    using Common.Settings;
    using Common.Validators;
    using Core;
    using Resources;
    using Resources.Remote.Models;

    using Views;
    using Size = Monosyne.Size;

    internal class StyleUiViewFactory : IStyleUiViewFactory
    {
        private readonly Func<StyleConfigsModel, Size, IStyleUiRemoteView> _remoteViewFactory;

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IStyleUiProcessor _styleUiProcessor;
        private readonly IStyleUiModelValidator _styleUiModelValidator;
        private readonly IStyleUiPreloadingSettings _styleUiPreloadingSettings;
        private readonly IStyleUiPreloader _styleUiPreloader;

        public StyleUiViewFactory(
            Func<StyleConfigsModel, Size, IStyleUiRemoteView> remoteViewFactory,
            ICreateResourceCommand createResourceCommand,
            IUiFactory uiFactory,
            IAsyncUiFactory asyncUiFactory,
            IStyleUiProcessor styleUiProcessor,
            IStyleUiModelValidator styleUiModelValidator,
            IStyleUiPreloadingSettings styleUiPreloadingSettings, 
            IStyleUiPreloader styleUiPreloader)
        {
            _remoteViewFactory = remoteViewFactory;
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _asyncUiFactory = asyncUiFactory;
            _styleUiProcessor = styleUiProcessor;
            _styleUiModelValidator = styleUiModelValidator;
            _styleUiPreloadingSettings = styleUiPreloadingSettings;
            _styleUiPreloader = styleUiPreloader;
        }

        public bool TryCreateRemoteView(StyleUiModel styleUi, out IStyleUiRemoteView view, bool ignoreMinorErrors = false)
        {
            // Passes Size.Empty, so the created view gets no explicit size.
            return this.TryCreateRemoteView(styleUi, Size.Empty, out view, ignoreMinorErrors);
        }

        public bool TryCreateRemoteView(StyleUiModel styleUi, Size size, out IStyleUiRemoteView view, bool ignoreMinorErrors = false)
        {
            // Validation happens up front, while loading and stylizing are left to the returned
            // view, so success here does not mean the style was applied.
            if (!_styleUiModelValidator.ValidateModel(styleUi, ignoreMinorErrors))
            {
                view = null;
                return false;
            }

            view = _remoteViewFactory.Invoke(styleUi.StyleConfig, size);
            return true;
        }

        public Task<IOperationResult<IStyleUiView>> CreateViewAsync(StyleUiModel styleUi, CancellationToken token)
        {
            return this.CreateViewAsync(styleUi, false, token);
        }

        public async Task<IOperationResult<IStyleUiView>> CreateViewAsync(
            StyleUiModel styleUi, bool ignoreMinorErrors, CancellationToken token)
        {
            IOperationResult<IStyleUiView> result;
            // With preloading on, the model goes to the preloader instead of the validator, and a
            // false result from the preloader ends the call.
            if (_styleUiPreloadingSettings.IsPreloadingEnabled)
            {
                if (!await _styleUiPreloader.PreloadAsync(styleUi, ignoreMinorErrors, token))
                {
                    return new OperationResult<IStyleUiView>();
                }

                result = await _asyncUiFactory.CreateAsync<IStyleUiView>(styleUi.StyleConfig.ResourcePath, true, token);
            }
            else
            {
                // Without preloading, the model is validated here and the resource is downloaded
                // with default settings.
                if (!_styleUiModelValidator.ValidateModel(styleUi, ignoreMinorErrors))
                {
                    return new OperationResult<IStyleUiView>();
                }

                result = await _createResourceCommand.ExecuteAsync<IStyleUiView>(styleUi.StyleConfig.ResourcePath, DownloadSettings.Default, token);
            }

            // A result that did not complete is returned untouched, so callers see the load
            // failure itself rather than an empty result.
            if (result.IsCompleted)
            {
                var view = result.Result;

                // Cancellation is checked only after the view exists, so the view must be disposed
                // here before giving up.
                if (token.IsCancellationRequested)
                {
                    view.Dispose();

                    return new OperationResult<IStyleUiView>();
                }

                // A view whose style could not be applied is disposed and never handed out.
                if (!_styleUiProcessor.TryStylizeView(view, styleUi.StyleConfig))
                {
                    view.Dispose();

                    return new OperationResult<IStyleUiView>();
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the view synchronously from ResourcePath and stylizes it. Unlike
        /// CreateViewAsync, it runs no validation or preloading of its own.
        /// </summary>
        public IOperationResult<IStyleUiView> CreatePreloadedView(StyleUiModel styleUi)
        {
            var view = _uiFactory.Create<IStyleUiView>(styleUi.StyleConfig.ResourcePath, true);

            if (!_styleUiProcessor.TryStylizeView(view, styleUi.StyleConfig))
            {
                view.Dispose();

                return new OperationResult<IStyleUiView>();
            }

            return new OperationResult<IStyleUiView>(view);
        }
    }
}
