/*
 * Opens the Slots Arena by having the controller-creation command build a SlotsArenaController and
 * attach it under the given parent controller, passing on the caller's view context and
 * cancellation token; the returned task is that command's own task, with Unit as the controller's
 * result type.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Facelift.SlotsArena
{
    [UsedImplicitly]
    public class OpenSlotsArenaCommand : IOpenSlotsArenaCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenSlotsArenaCommand(
            ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, System.Threading.CancellationToken token)
        {
            return _createControllerCommand
                .CreateAndAddControllerAsync<SlotsArenaController, Unit>(controller, viewContext: viewContext, token: token);
        }
    }
}
