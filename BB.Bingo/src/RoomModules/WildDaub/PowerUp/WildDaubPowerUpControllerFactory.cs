/*
 * Creates the wild daub power-up controller. When the parameters' type is WildDaub, it delegates
 * to the create-controller command with the parameters, view context, canvas and token, and
 * returns that result. For any other type it returns a newly constructed OperationResult, without
 * creating a controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    internal class WildDaubPowerUpControllerFactory : IPowerUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public WildDaubPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters,
            ContainerNode canvas, IViewContext viewContext, CancellationToken token)
        {
            if (parameters.Type == PowerUpType.WildDaub)
            {
                return await _createControllerCommand.CreateControllerAsync<WildDaubPowerUpController, PowerUpControllerParameters>(parameters, null, viewContext, canvas, null, token);
            }

            return new OperationResult<PowerUpControllerBase>();
        }
    }
}
