/*
 * Opens the progress pass controller under a parent controller, in a child view context with an
 * overlay shown while the controller is created. The nested using blocks fix the order of steps.
 * The child context is created, the overlay is shown on it, and the controller is created and
 * added. On exit the overlay is disposed before the child context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Controllers;

namespace BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Commands
{
    internal class CreateProgressPassControllerCommand : ICreateProgressPassControllerCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        public CreateProgressPassControllerCommand(IOverlayFactory overlayFactory, ICreateControllerCommand createControllerCommand)
        {
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
        }

        public async Task ExecuteAsync(
            ControllerBase parentController,
            System.DateTime? expirationTime,
            bool shouldCompleteRound,
            IViewContext viewContext,
            CancellationToken token,
            OverlaySettings overlaySettings = null)
        {
            using (var childViewContext = viewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, overlaySettings ?? OverlaySettings.DefaultFadeOverlay))
            {
                await _createControllerCommand
                    .CreateAndAddControllerAsync<ProgressPassController, ProgressPassController.Parameters, Monosyne.Unit>(
                        parentController,
                        new ProgressPassController.Parameters(expirationTime ?? default(System.DateTime), shouldCompleteRound),
                        null,
                        null,
                        childViewContext,
                        null,
                        null,
                        token,
                        OverlaySettings.InvisibleOverlay);
            }
        }
    }
}
