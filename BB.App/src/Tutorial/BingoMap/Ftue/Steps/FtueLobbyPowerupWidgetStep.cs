/*
 * Waits in the HUD for the reels container "sun_plc" and then the "powerups" button. It then dims
 * the screen with a fade that leaves both of them visible and points at the button. The step
 * completes when the button is clicked. After each wait the step checks the stop token and returns
 * Cancelled if it is set. The fade is removed only on the completed path.
 */
using System.Threading.Tasks;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.App.Tutorial.BingoMap.Ftue.Steps
{
	public class FtueLobbyPowerupWidgetStep : AbstractFocusStep<IFtueMapTutorialStepsContext, IOperationResult>
	{
		private readonly TooltipParams _pointerParameters;

		public FtueLobbyPowerupWidgetStep(TutorialStepId id, Func<int, string> tooltipNameFactory, TooltipParams pointerParameters)
				: base(id, tooltipNameFactory, new NavigationParams(true, true))
		{
			_pointerParameters = pointerParameters;
		}

		protected override async Task<IOperationResult> ExecuteInternalAsync(IFtueMapTutorialStepsContext context)
		{
			var stopToken = context.Controller.StopToken;

			// The reels container is found first, and only then is the powerup button searched
			// for. A cancelled search or a set stop token ends the step before any visuals are
			// created.
			var searchResult = await TutorialUtils.WaitForNodeAsync(context.HudScene, context.HudScene.GetFramePulse(), c => c.FindById<ContainerNode>("sun_plc"), stopToken: stopToken);
			if (searchResult.IsCancelled || stopToken.IsCancellationRequested) { return OperationResult.Cancelled; }

			var reelsContainer = searchResult.Result;
			var powerupSearch = await TutorialUtils.WaitForNodeAsync(context.HudScene, context.HudScene.GetFramePulse(), c => c.FindById<ButtonNode>("powerups"), stopToken: stopToken);
			if (powerupSearch.IsCancelled || stopToken.IsCancellationRequested) { return OperationResult.Cancelled; }

			var powerupWidget = powerupSearch.Result;

			// The fade is shared through the context, so it may already exist from an earlier
			// step.
			var fadeHolder = context.GetOrCreateFade();
			// The position is recalculated from the widget's parent transform, so the pointer
			// follows the button if it moves.
			var pointerDisposable = CreateAndAddTooltip(_pointerParameters.Index, () => powerupWidget.Parent.CalculateLocalToWorld(powerupWidget.TransformModel.Position), context, () => powerupWidget).disposable;

			// These exclusions keep the reels and the powerup button out of the dimmed area. They
			// are removed when the using block ends.
			var reelsExclusion = new RegularExclusion(reelsContainer);
			var powerupsWidgetExclusion = new WidgetExclusion(powerupWidget, true);
			using (pointerDisposable)
			using (fadeHolder.AddExclusions(reelsExclusion, powerupsWidgetExclusion))
			{
				// The await finishes on the first click or when the stop token is cancelled, and
				// the check below tells the two cases apart.
				await TaskUtils.FromEventSafe(a => powerupWidget.Clicked += a, a => powerupWidget.Clicked -= a, stopToken);
				if (stopToken.IsCancellationRequested) { return OperationResult.Cancelled; }
			}

			// This line is reached only after a click. The cancelled returns above skip it.
			context.RemoveFade();

			return OperationResult.Completed;
		}
	}
}
