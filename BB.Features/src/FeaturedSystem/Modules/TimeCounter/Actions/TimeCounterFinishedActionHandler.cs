/*
 * Handles a finished time counter by immediately reporting to the context a result that wraps a
 * new GiftExpiredModel, then returning an already completed task, so no waiting or network work is
 * involved.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.GiftCenter.Models;
using Core;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Actions
{
    public class TimeCounterFinishedActionHandler : ActionHandlerBase<TimeCounterFinishedAction>
    {
        public TimeCounterFinishedActionHandler() : base(ActionType.TimeCounterFinished)
        {
        }

        protected override Task OnHandleActionAsync(TimeCounterFinishedAction action, IFeatureContext context)
        {
            context.OnActionResult(action, new OperationResult<GiftExpiredModel>(new GiftExpiredModel()));
            return TaskUtils.CompletedTask;
        }
    }
}
