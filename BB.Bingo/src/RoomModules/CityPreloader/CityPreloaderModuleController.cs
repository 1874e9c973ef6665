/*
 * Shows a city preloader popup as a step of the room start flow and waits until the player presses
 * its play button. OnInitialize adds ShowCityPreloaderAsync to the room start flow at the
 * CityPreloader priority. OnLoadAsync loads the module's asset bundles beforehand through a loader
 * built from the info provider's id and the path resolver. The flow step creates the popup under a
 * spinner overlay, then keeps it attached under an invisible overlay. _isCityPreloaderActivated
 * records whether the popup content is attached, so OnStop and OnDispose detach it only while it
 * is attached.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CityPreloader.Common;
using BB.Bingo.RoomModules.CityPreloader.PreloaderPopup;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using Core;
using Core.UI;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CityPreloader
{
    internal class CityPreloaderModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomFlowBuilder _roomFlowBuilder;
        private readonly ICityPreloaderViewsFactory _viewsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IErrorHandler _errorHandler;

        private readonly ILoader _moduleAssetsLoader;

        private ICityPreloaderPopupView _view;
        private bool _isCityPreloaderActivated;

        public CityPreloaderModuleController(
        IBingoRoomFlowBuilder roomFlowBuilder,
        ICityPreloaderViewsFactory viewsFactory,
        ICityPreloaderPathResolver pathResolver,
        ICityPreloaderInfoProvider infoProvider,
        IOverlayFactory overlayFactory,
        IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
        IErrorHandler errorHandler)
        {
            _roomFlowBuilder = roomFlowBuilder;
            _viewsFactory = viewsFactory;
            _overlayFactory = overlayFactory;
            _errorHandler = errorHandler;

            // The loader is built once here, so the info provider's Id must already be available
            // when the controller is constructed.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(infoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _roomFlowBuilder.RoomStartFlowBuilder.WithTask(ShowCityPreloaderAsync, RoomShowFlowStepPriority.CityPreloader);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If cancellation arrived during the base load, the asset load is skipped.
            if (token.IsCancellationRequested) { return; }
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
            if (_isCityPreloaderActivated)
                DeactivateCityPreloader();
        }

        protected override void OnDispose()
        {
            // _view is detached if it is still attached, and disposed whenever it was created.
            if (_isCityPreloaderActivated)
                DeactivateCityPreloader();
            _view?.Dispose();
        }

        private async Task ShowCityPreloaderAsync(BingoRoomFlowContext context, CancellationToken token)
        {
            // Disposing the overlay on leaving the block removes the spinner, including on the
            // early return after cancellation.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var result = await _viewsFactory.CreateCityPreloaderPopupViewAsync(token);
                // On a cancelled creation, error 35012 is reported and the step ends with _view
                // still null, so nothing is attached.
                if (result.IsCancelled)
                {
                    _errorHandler.Handle(new ReportableError(35012));
                    return;
                }

                _view = result.Result;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                ActivateCityPreloader();
                // Awaits a PlayClicked event, subscribing and unsubscribing through the two
                // lambdas, with the token forwarded.
                await TaskUtils.FromEventSafe(
                    e => _view.PlayClicked += e,
                    e => _view.PlayClicked -= e,
                    token);
                // If execution never reaches this line, the flag is left true, and OnStop or
                // OnDispose then removes the content.
                DeactivateCityPreloader();
            }
        }

        private void ActivateCityPreloader()
        {
            ViewContext.View.AddChild(_view.Content);
            _isCityPreloaderActivated = true;
        }

        private void DeactivateCityPreloader()
        {
            ViewContext.View.RemoveChild(_view.Content);
            _isCityPreloaderActivated = false;
        }
    }
}
