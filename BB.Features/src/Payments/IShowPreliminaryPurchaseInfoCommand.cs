/*
 * Shows preliminary purchase info for an array of rewards from a controller. If left out,
 * viewContext is null and token is default, which means the call cannot be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments
{
	public interface IShowPreliminaryPurchaseInfoCommand
	{
		Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null,
			CancellationToken token = default);
	}
}
