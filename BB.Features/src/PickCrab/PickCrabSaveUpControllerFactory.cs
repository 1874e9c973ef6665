/*
 * Runs a save-up by opening a lobby child controller behind a spinner overlay. When started, the
 * controller builds lobby parameters from the save-up data id and source. It then awaits creation
 * of the lobby with its own stop token. After the lobby call returns, the controller completes
 * with an empty result unless it is already dead. A close-request event completes it early with
 * the event's features. The factory only passes the create command to its generic base.
 */
namespace BB.Features.PickCrab
{
    using BB.Commands;
    using BB.Features.PickCrab.Lobby;
    using BB.Features.SaveUpGame;
    using BB.Features.SaveUpGame.Common;
    using BB.Controllers;
    using System.Threading.Tasks;
    using Monosyne;

    internal class PickCrabSaveUpController : SaveUpControllerBase
    {
        readonly SaveUpControllerParameters _parameters;
        readonly IOverlayFactory _overlayFactory;
        readonly ICreateControllerCommand _createControllerCommand;

        public PickCrabSaveUpController(
            SaveUpControllerParameters parameters,
            IOverlayFactory overlayFactory,
            ICreateControllerCommand createControllerCommand)
            : base(parameters)
        {
            this._parameters = parameters;
            this._overlayFactory = overlayFactory;
            this._createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void means the caller cannot await start-up; the outcome is reported only through
        /// Complete.
        /// </summary>
        protected override async void OnStart()
        {
            await this.StartMiniGameAsync();

            // The controller may have been stopped while the lobby call was pending, so completing
            // here is skipped in that case.
            if (this.IsControllerDead)
            {
                return;
            }

            this.Complete(SaveUpControllerResult.Empty);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Only close requests are handled here; every other event falls through to the base
        /// handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e) =>
            e is SaveUpRequestCloseEvent closeEvent
                ? this.HandleCloseEvent(closeEvent)
                : base.HandleEvent(e);

        bool HandleCloseEvent(SaveUpRequestCloseEvent e)
        {
            // The result carries the event's features rather than the empty result used on normal
            // finish; returning true marks the event consumed.
            this.Complete(new SaveUpControllerResult(e.Features));

            return true;
        }

        async Task StartMiniGameAsync()
        {
            // The using block disposes the overlay once the awaited lobby call returns or throws,
            // so the spinner never outlives this method.
            using (this._overlayFactory.Show(viewContext: this.ViewContext, settings: OverlaySettings.SpinnerWithFadeOverlay))
            {
                var parameters = new PickCrabLobbyController.Parameters(
                    saveUpId: this._parameters.Data.Id,
                    source: this._parameters.Source);

                // Unit as the result type means the lobby yields no value, and StopToken ties the
                // call to this controller's lifetime.
                await this._createControllerCommand.CreateAndAddControllerAsync<PickCrabLobbyController, PickCrabLobbyController.Parameters, Unit>(
                    this,
                    parameters,
                    null,
                    null,
                    this.ViewContext,
                    null,
                    null,
                    this.StopToken);
            }
        }
    }

    internal class PickCrabSaveUpControllerFactory : SaveUpControllerFactory<PickCrabSaveUpController>
    {
        public PickCrabSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
            : base(createControllerCommand)
        {
        }
    }
}
