/*
 * Handles the TimeCounterFinished action type by reporting a successful result carrying a new,
 * empty GiftExpiredModel to the feature context. It then completes synchronously without awaiting
 * anything.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.GiftCenter.Models;
using Core;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public class TimeCounterFinishedActionHandler : ActionHandlerBase<TimeCounterFinishedAction>
	{
		public TimeCounterFinishedActionHandler() :
			base(ActionType.TimeCounterFinished)
		{
		}

		protected override Task OnHandleActionAsync(TimeCounterFinishedAction action, IFeatureContext context)
		{
			context.OnActionResult(action, new OperationResult<GiftExpiredModel>(new GiftExpiredModel()));
			return TaskUtils.CompletedTask;
		}
	}
}
