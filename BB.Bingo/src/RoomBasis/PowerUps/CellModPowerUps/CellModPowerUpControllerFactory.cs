/*
 * Builds the cell mod power-up controller through the injected create-controller command and
 * returns it in an already-completed task, so callers awaiting it never wait on real asynchronous
 * work.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PowerUps.CellModPowerUps
{
    /// <summary>
    /// Creates the cell mod power-up controller for the released power-up.
    /// </summary>
    internal class CellModPowerUpControllerFactory : IPowerUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public CellModPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters,
            ContainerNode canvas, IViewContext viewContext, CancellationToken token)
        {
            // Cancellation is checked only once, before creation; after this point the synchronous
            // creation runs to the end.
            if (token.IsCancellationRequested)
            {
                // The parameterless result carries no controller, which is what the caller
                // receives for a cancelled request.
                return Task.FromResult<IOperationResult<PowerUpControllerBase>>(new OperationResult<PowerUpControllerBase>());
            }

            PowerUpControllerBase controller = _createControllerCommand
                .CreateController<CellModPowerUpController, PowerUpControllerParameters>(parameters,
                    viewContext: viewContext, canvas: canvas);
            // The controller is returned directly, with no awaited work after creation.
            return Task.FromResult<IOperationResult<PowerUpControllerBase>>(new OperationResult<PowerUpControllerBase>(controller));
        }
    }
}
