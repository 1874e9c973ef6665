/*
 * Opens the credits converter as a child controller of the given controller. A spinner overlay
 * with loading text and a child view context stay open until the child finishes. Returns Cancelled
 * at once if the parent is already stopping; otherwise returns Completed or Cancelled to match the
 * child's result.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.Credits.CreditsToCoinsConverter.Commands
{
    public class ShowCreditsConverterCommand : IShowCreditsConverterCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        public ShowCreditsConverterCommand(IOverlayFactory overlayFactory, ICreateControllerCommand createControllerCommand)
        {
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            if (controller.StopToken.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            // An explicit view context takes priority over the controller's own.
            var context = viewContext ?? controller.ViewContext;
            using (_overlayFactory.Show(context, OverlaySettings.SpinnerOverlayWithText("Loading...")))
            using (var childViewContext = context.CreateChild())
            {
                // NoOverlay is passed because the spinner above is already showing; both it and
                // the child context are disposed once this await returns.
                var controllerResult = await _createControllerCommand.CreateAndAddControllerAsync<CreditsConverterController, Unit>(controller, null, null, childViewContext, null, null, default, OverlaySettings.NoOverlay);
                return controllerResult.IsCompleted ? OperationResult.Completed : OperationResult.Cancelled;
            }
        }
    }
}
