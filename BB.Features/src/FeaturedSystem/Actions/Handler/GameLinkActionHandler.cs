/*
 * Handles game links by asking the link processor for a result, which holds a parent popup
 * behavior and a deferred task, and then acting on that behavior.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.Quests;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class GameLinkActionHandler : ActionHandlerBase<GameLinkAction>
	{
		private readonly ILinkActionProcessor _linkActionProcessor;
		
		public GameLinkActionHandler(ILinkActionProcessor linkActionProcessor) : base(ActionType.GameLink)
		{
			_linkActionProcessor = linkActionProcessor;
		}

		protected override async Task OnHandleActionAsync(GameLinkAction action, IFeatureContext context)
		{
			var actionResult = _linkActionProcessor.HandleAction(context.SourceController, action, context.ViewContext.CreateChild());

			// Close runs the task, then calls Continue. Interrupt hands the task, not yet run, to
			// the context. Any other behavior runs the task and leaves the context open.
			switch (actionResult.ParentPopupBehavior)
			{
				case LinkActionParentPopupBehavior.Close:
					await actionResult.Result.Invoke();
					context.Continue();
					break;
				case LinkActionParentPopupBehavior.Interrupt:
					context.InterruptAndContinueWithTask(actionResult.Result);
					break;
				default:
					await actionResult.Result.Invoke();
					break;
					
			}
		}
	}
}
