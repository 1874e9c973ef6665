/*
 * Shows preliminary reward info for an array of rewards from a controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments
{
	public interface IShowPreliminaryRewardInfoCommand
	{
		/// <summary>
		/// Lets a caller check an array of rewards before passing it to ExecuteAsync.
		/// </summary>
		bool CanApply(RewardModel[] rewards);

		Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null,
			CancellationToken token = default);
	}
}
