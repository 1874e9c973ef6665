/*
 * Opens the bingo points screen from a controller. It does nothing when the feature is disabled or
 * inactive in the social network settings, and it only shows the feature-closed popup while the
 * closed notification is active. Otherwise it shows a spinner overlay while the service loads
 * bingo points info, and it adds BingoPointsController only if that load succeeds. Every await
 * uses the controller's StopToken, and the popup and the loading each run in a child view context
 * that is disposed once done.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.BingoPoints.View;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.BingoPoints.Commands
{
    public class OpenBingoPointsCommand : IOpenBingoPointsCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IBingoPointsService _bingoPointsService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBingoPointsSettings _bingoPointsSettings;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBingoPointsPathResolver _bingoPointsPathResolver;

        public OpenBingoPointsCommand(ICreateControllerCommand createControllerCommand, IBingoSocialNetworkSettings bingoSocialNetworkSettings, IBingoPointsService bingoPointsService, IOverlayFactory overlayFactory, IBingoPointsSettings bingoPointsSettings,
            IShowPopupCommand showPopupCommand, IBingoPointsPathResolver bingoPointsPathResolver)
        {
            _createControllerCommand = createControllerCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _bingoPointsService = bingoPointsService;
            _overlayFactory = overlayFactory;
            _bingoPointsSettings = bingoPointsSettings;
            _showPopupCommand = showPopupCommand;
            _bingoPointsPathResolver = bingoPointsPathResolver;
        }

        public async Task ExecuteAsync(ControllerBase controllerBase)
        {
            if (_bingoPointsSettings.IsFeatureDisabled || !_bingoSocialNetworkSettings.IsBingoPointsFeatureActive)
            {
                return;
            }

            // The closed notification takes precedence: while it is active the main screen is
            // never opened, even if the data could load.
            if (_bingoPointsSettings.IsFeatureClosedNotificationActive)
            {
                using (var childContext = controllerBase.ViewContext.CreateChild())
                {
                    await _showPopupCommand.CreateAndShowPopupAsync<IBingoPointsFeatureClosedPopup, Unit>(
                        _bingoPointsPathResolver.ResolveFeatureClosedPopupPath(), childContext,
                        cancellationToken: controllerBase.StopToken);
                }
            }
            else
            {
                var token = controllerBase.StopToken;
                var viewContext = controllerBase.ViewContext;
                // The overlay and the child context are disposed before the controller is created.
                // This removes the spinner when loading ends, whether the load succeeds, fails or
                // throws.
                using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                {
                    using (var childContext = viewContext.CreateChild())
                    {
                        var isLoaded = await _bingoPointsService.UpdateBingoPointsInfoAsync(childContext, token);
                        if (!isLoaded)
                        {
                            // A failed load returns here, and leaving the using blocks still
                            // removes the spinner; the stub service always ends up here.
                            return;
                        }
                    }
                }

                await _createControllerCommand.CreateAndAddControllerAsync<BingoPointsController, Unit>(controllerBase, cancellationToken: token);
            }
        }
    }
}
