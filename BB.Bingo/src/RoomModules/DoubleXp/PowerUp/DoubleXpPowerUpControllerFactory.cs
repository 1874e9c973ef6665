/*
 * Creates the controller for the double XP power-up only. A DoubleXp type gets a
 * DoubleXpPopupPowerUpController from the create-controller command, with the same parameters and
 * token. Any other type gets a default-constructed OperationResult instead of a controller, so
 * this factory yields nothing for power-ups it does not handle.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DoubleXp.PowerUp
{
	internal class DoubleXpPowerUpControllerFactory : IPowerUpControllerFactory
	{
		public DoubleXpPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters
			, ContainerNode canvas
			, IViewContext viewContext
			, CancellationToken token)
		{
			if (parameters.Type == PowerUpType.DoubleXp)
			{
				return await _createControllerCommand.CreateControllerAsync<DoubleXpPopupPowerUpController, PowerUpControllerParameters>(parameters, token: token);
			}

			return new OperationResult<PowerUpControllerBase>();
		}

		private readonly ICreateControllerCommand _createControllerCommand;
	}
}
