/*
 * Builds the super charger controller for the power-up system, but only when the requested
 * power-up type is SuperCharger. Any other type gets an OperationResult made with no arguments in
 * place of a controller. Each call returns a result object.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomModules.SuperCharger.PowerUp;
using BB.Commands;
using BB.Features.PowerUps.Models;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.SuperCharger.PowerUp
{
    internal class SuperChargerPowerUpControllerFactory : IPowerUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public SuperChargerPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters,
            ContainerNode canvas, BB.Controllers.IViewContext viewContext, CancellationToken token)
        {
            if (parameters.Type == PowerUpType.SuperCharger)
            {
                // The controller command does the creation, typed to these parameters, and the
                // caller's cancellation token is passed on to it.
                return await _createControllerCommand.CreateControllerAsync<SuperChargerPowerUpController,
                    PowerUpControllerParameters>(parameters, token: token);
            }

            // Types this factory does not handle fall through to here and return a result object,
            // not null.
            return new OperationResult<PowerUpControllerBase>();
        }
    }
}
