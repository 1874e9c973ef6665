/*
 * Answers a power-up request with a Pirate controller only when the parameters ask for the Pirate
 * type; it builds that controller through the controller-creation command with the same
 * parameters, and any other type gets an empty result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Features.PowerUps.Models;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.Powerup
{
    /// <summary>
    /// Creates the Pirate controller only for the Bomb power-up.
    /// </summary>
    internal class PiratePowerUpControllerFactory : IPowerUpControllerFactory
    {
        /// <summary>
        /// Shared by every CreateAsync call on this factory.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;

        public PiratePowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(
            PowerUpControllerParameters parameters,
            ContainerNode canvas, IViewContext viewContext,
            CancellationToken token)
        {
            // The type is the only thing checked when choosing.
            if (parameters.Type == PowerUpType.Pirate)
            {
                // The command's operation result is returned as it stands, and the caller's token
                // is passed on to it.
                return await _createControllerCommand.CreateControllerAsync<PiratePowerUpController, PowerUpControllerParameters>(
                    parameters: parameters, token: token
                );
            }

            // Any other type gets an empty result, so another factory can handle it.
            return new OperationResult<PowerUpControllerBase>();
        }
    }
}
