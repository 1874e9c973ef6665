/*
 * Runs the hidden-objects save-up game as a controller. On start it shows a spinner overlay while
 * it creates and adds a HiddenObjectsSagaController as a child, then completes with an empty
 * result. If a HiddenObjectsRequestCloseEvent reaches HandleEvent first, the controller completes
 * with the features carried by that event. The parameters are kept so the theme id and source can
 * be passed on to the saga.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.HiddenObjects.Common.Events;
using BB.Features.HiddenObjects.Minigame.Saga;
using BB.Features.SaveUpGame;
using Monosyne;

namespace BB.Features.HiddenObjects
{
    class HiddenObjectsSaveUpController : SaveUpControllerBase
    {
        readonly SaveUpControllerParameters _parameters;
        readonly ICreateControllerCommand _createControllerCommand;
        readonly IOverlayFactory _overlayFactory;

        public HiddenObjectsSaveUpController(SaveUpControllerParameters parameters, ICreateControllerCommand createControllerCommand, IOverlayFactory overlayFactory)
            : base(parameters)
        {
            _parameters = parameters;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            await ShowGameAsync();

            // The controller can be stopped while the saga call is awaited, and this check keeps a
            // stopped controller from completing.
            if (IsControllerDead) return;

            Complete(SaveUpControllerResult.Empty);
        }

        protected override void OnStop() { }
        protected override void OnDispose() { }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is HiddenObjectsRequestCloseEvent ee)
            {
                Complete(new SaveUpControllerResult(ee.Features));
                return true;
            }

            return base.HandleEvent(e);
        }

        async Task ShowGameAsync()
        {
            // The overlay is disposed when the awaited creation call returns or throws, so it
            // covers only that call.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var hiddenObjectsSagaControllerParameters = new HiddenObjectsSagaController.Parameters(
                    themeId: _parameters.Data.Id,
                    source: _parameters.Source);

                await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsSagaController, HiddenObjectsSagaController.Parameters, Unit>(
                    this, hiddenObjectsSagaControllerParameters, null, null, ViewContext, null, null, StopToken);
            }
        }
    }
}
