/*
 * Creates powerup icon views from a PvpPowerupModel, with separate methods for the user's icons
 * and the opponent's icons. Each is a cancellable task that returns an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
	internal interface IPvpPowerupsViewsFactory
	{
		Task<IOperationResult<IPvpPowerupIconView>> CreateUserPowerupIconViewAsync(
			PvpPowerupModel model,
			CancellationToken token
		);

		Task<IOperationResult<IPvpPowerupIconView>> CreateOpponentPowerupIconViewAsync(
			PvpPowerupModel model,
			CancellationToken token
		);
	}
}
