/*
 * Creates Lightning power-up controllers. CreateAsync builds a LightningPowerUpController through
 * the create-controller command, passing on the parameters and cancellation token, but only when
 * the parameters ask for the Lightning type. Any other type gets a new OperationResult with no
 * controller.
 */
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using Core;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.Powerup
{
    internal class LightningPowerUpControllerFactory :
        IPowerUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public LightningPowerUpControllerFactory(
            ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(
            PowerUpControllerParameters parameters,
            ContainerNode canvas,
            IViewContext viewContext,
            CancellationToken token)
        {
            // This type check lets the factory handle Lightning requests and hand back an empty
            // result for every other power-up type.
            if (parameters.Type == PowerUpType.Lightning)
            {
                return await _createControllerCommand
                    .CreateControllerAsync<LightningPowerUpController,
                        PowerUpControllerParameters>(
                        parameters: parameters,
                        token: token);
            }

            return new OperationResult<PowerUpControllerBase>();
        }
    }
}
