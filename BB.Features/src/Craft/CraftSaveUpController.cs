/*
 * Runs the craft mini-game as one save-up step. On start it shows a spinner-with-fade overlay. It
 * then creates and adds a CraftMiniGameController child, built from the save-up data id and
 * source, and awaits that call. The overlay closes when the call ends. The controller then
 * completes with an empty result unless it has died meanwhile, while a SaveUpRequestCloseEvent
 * completes it with the event's features instead.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Craft.MiniGame;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using Monosyne;

namespace BB.Features.Craft
{
    internal class CraftSaveUpController : SaveUpControllerBase
    {
        private readonly SaveUpControllerParameters _parameters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        public CraftSaveUpController(SaveUpControllerParameters parameters, IOverlayFactory overlayFactory, ICreateControllerCommand createControllerCommand)
            : base(parameters)
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            await StartMiniGameAsync();

            // The controller may have died during the await, so Complete is called only while it
            // is still alive.
            if (IsControllerDead)
            {
                return;
            }

            Complete(SaveUpControllerResult.Empty);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is SaveUpRequestCloseEvent evt)
            {
                // Completes with the event's features and reports the event as handled; any other
                // event falls through to the base handler.
                Complete(new SaveUpControllerResult(evt.Features));
                return true;
            }

            return base.HandleEvent(e);
        }

        private async Task StartMiniGameAsync()
        {
            // The using block disposes the overlay when the create call finishes or throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var parameters = new CraftMiniGameController.Parameters(_parameters.Data.Id, _parameters.Source);
                await _createControllerCommand.CreateAndAddControllerAsync<CraftMiniGameController, CraftMiniGameController.Parameters, Unit>(
                    this, parameters, stopToken: StopToken, viewContext: ViewContext);
            }
        }
    }
}
