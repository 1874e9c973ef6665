/*
 * Handles Close actions by calling Continue on the feature context and returning an already
 * completed task; nothing else happens.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class CloseActionHandler : ActionHandlerBase<CloseAction>
	{
		public CloseActionHandler() : base(ActionType.Close)
		{
		}

		protected override Task OnHandleActionAsync(CloseAction action, IFeatureContext context)
		{
			context.Continue();
			return TaskUtils.CompletedTask;
		}
	}
}
