using BB.Assets;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
	/// <summary>
	/// Bee purchase feature decorator interface.
	/// </summary>
	internal interface IBeePurchaseFeatureDecorator
	{
		/// <summary>
		/// Creates and setups decorated bundle view.
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		Task<OperationResult<IContentView>> DecorateAsync(ControllerBase controller, CancellationToken cancellationToken);
	}
}
