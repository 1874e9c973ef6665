/*
 * Creates the power-up controller for the double payout type only. For PowerUpType.DoublePayout it
 * asks the create-controller command for a PowerUpWithAnnounceController bound to
 * IDoublePayoutPopup, passing on the parameters and the cancellation token. Any other type
 * receives an empty result instead.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PowerUps.AnnouncePowerUps;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DoublePayout.PowerUp
{
	internal class DoublePayoutPowerUpControllerFactory : IPowerUpControllerFactory
	{
		public DoublePayoutPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public async Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters
			, ContainerNode canvas
			, IViewContext viewContext
			, CancellationToken token)
		{
			if (parameters.Type == PowerUpType.DoublePayout)
			{
				return await _createControllerCommand.CreateControllerAsync<PowerUpWithAnnounceController<IDoublePayoutPopup>, PowerUpControllerParameters>(parameters, token: token);
			}

			// Any other power-up type gets a default-constructed OperationResult rather than a
			// controller or an exception.
			return new OperationResult<PowerUpControllerBase>();
		}

		private readonly ICreateControllerCommand _createControllerCommand;
	}
}
