/*
 * Base for typed action handlers: HandleAction logs, casts the incoming ActionModel to
 * TActionModel and awaits the subclass's OnHandleActionAsync. When a subclass turns on
 * PreventParallelHandling, calls go through TryHandleActionAsync instead. That method keeps at
 * most one handling in progress per feature UniqueId and drops any call that overlaps it for the
 * same feature.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public abstract class ActionHandlerBase<TActionModel> : IComponentActionHandler where TActionModel : ActionModel
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger("ActionHandlerBase");

		private readonly ActionType _supportedAction;

		/// <summary>
		/// Owned by each handler instance, so the guard only blocks overlap between actions routed
		/// to this same handler.
		/// </summary>
		private readonly FeaturesHandlingStates _featuresHandlingStates = new FeaturesHandlingStates();
		
		public ActionType SupportedAction => _supportedAction;

		protected abstract Task OnHandleActionAsync(TActionModel action, IFeatureContext context);
		protected virtual bool PreventParallelHandling => false;

		protected ActionHandlerBase(ActionType supportedAction)
		{
			_supportedAction = supportedAction;
		}

		public async void HandleAction(ActionModel action, IFeatureContext context)
		{
			Log.Trace($"{nameof(HandleAction)}[{SupportedAction}]");

			if (PreventParallelHandling)
			{
				await TryHandleActionAsync(action, context);
				return;
			}
			
			await OnHandleActionAsync((TActionModel)action, context);
		}
		
		private async Task TryHandleActionAsync(ActionModel action, IFeatureContext context)
		{
			var currentHandledFeatureId = context.ContextModel.UniqueId;
			var featureStateInfo = _featuresHandlingStates.GetOrAddHandlingState(currentHandledFeatureId);
			
			// Overlapping actions for the same feature are dropped silently, not queued.
			if (featureStateInfo.IsBeingHandled)
			{
				return;
			}

			try
			{
				featureStateInfo.IsBeingHandled = true;
				await OnHandleActionAsync((TActionModel) action, context);
			}
			finally
			{
				// Removing the entry in finally, even when handling throws, lets the next action
				// for this feature run.
				_featuresHandlingStates.ClearHandlingState(currentHandledFeatureId);
			}
		}
	}
}
