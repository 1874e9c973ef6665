/*
 * Moves the HUD daily bonus button into a tooltip and points a second tooltip at it. The step then
 * waits until the workflow manager reports the daily bonus closed or the tooltip closes. Closing
 * the tooltip skips the rest of the FTUE map tutorial and sets Result to Skip. After that, the
 * step still waits for DailyBonusClosed with only the pointer left on screen.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Ftue.Steps
{
	internal class FtueDailyBonusWithEnteringStep : AbstractFocusStep<IFtueMapTutorialStepsContext, IOperationResult>, ITutorialStepWithResult<IFtueMapTutorialStepsContext>
	{
		private readonly TooltipParams _tooltipParameters;
		private readonly TooltipParams _pointerParameters;
		private Action _analyticsImpression;
		private Action _analyticsClick;
		private Action _analyticsClose;

		public FtueDailyBonusWithEnteringStep(TutorialStepId id, Func<int, string> tooltipNameFactory, TooltipParams tooltipParameters, TooltipParams pointerParameters)
				: base(id, tooltipNameFactory, new NavigationParams(true, true))
		{
			_tooltipParameters = tooltipParameters;
			_pointerParameters = pointerParameters;
		}

		public TutorialStepResult Result { get; private set; }

		public FtueDailyBonusWithEnteringStep WithAnalyticsAction(Action analyticsImpression, Action analyticsClick, Action analyticsClose)
		{
			_analyticsImpression = analyticsImpression;
			_analyticsClick = analyticsClick;
			_analyticsClose = analyticsClose;
			return this;
		}

		protected override async Task<IOperationResult> ExecuteInternalAsync(IFtueMapTutorialStepsContext context)
		{
			// Result is reset on every run. Only the tooltip closing handler changes it, to Skip.
			Result = TutorialStepResult.Origin;

			var workflowManager = context.WorkflowManager;

			var hud = context.HudScene;
			var dailyBonusButton = (await TutorialUtils.WaitForNodeAsync(hud, hud.GetFramePulse(), c => c.FindById<AbstractButtonNode>("daily"))).Result;

			var (tooltip, tooltipDisposable) = CreateAndAddTooltip(_tooltipParameters.Index, () => Vector2D.Zero, context);
			// The button is moved into the tooltip content but keeps its screen position. The swap
			// is released together with the tooltip.
			var swapDisposable = dailyBonusButton.SwapParentSavingPosition(tooltip.Content);
			// The position delegate reads the button's world centre each time it is called, so the
			// pointer follows the button.
			var pointerDisposable = CreateAndAddTooltip(_pointerParameters.Index, () => dailyBonusButton.GetWorldCenteredPosition(), context).disposable;

			// The handler unsubscribes itself, so the click analytics fire at most once per run.
			dailyBonusButton.Clicked += OnClicked;
			void OnClicked()
			{
				dailyBonusButton.Clicked -= OnClicked;
				_analyticsClick?.Invoke();
			}

			// This handler is subscribed before the closing task below. Multicast delegates run in
			// subscription order, so Result is already Skip when the WhenAny await resumes.
			tooltip.Closing += OnTooltipClosing;
			void OnTooltipClosing(OperationResult<Unit> _)
			{
				tooltip.Closing -= OnTooltipClosing;
				_analyticsClose?.Invoke();
				context.SkipFtueMapTutorial();
				Result = TutorialStepResult.Skip;
			}

			// The tooltip and swap are disposed before the skip wait. The pointer stays until that
			// wait has finished.
			using (pointerDisposable)
			{
				using (tooltipDisposable)
				using (swapDisposable)
				{
					_analyticsImpression?.Invoke();

					// Whichever comes first, the daily bonus closing or the tooltip closing, ends
					// the wait. Both event waits are bound to the controller's stop token.
					await Task.WhenAny(TaskUtils.FromEventSafe(a => workflowManager.DailyBonusClosed += a, a => workflowManager.DailyBonusClosed -= a, context.Controller.StopToken),
							TaskUtils.OperationResultFromEvent<OperationResult<Unit>>(a => tooltip.Closing += a, a => tooltip.Closing -= a, context.Controller.StopToken));

					if (context.Controller.StopToken.IsCancellationRequested) { return OperationResult.Cancelled; }
				}

				// On skip, the step still blocks until the daily bonus closes.
				if (Result == TutorialStepResult.Skip) { await TaskUtils.FromEventSafe(a => workflowManager.DailyBonusClosed += a, a => workflowManager.DailyBonusClosed -= a, context.Controller.StopToken); }
			}

			return OperationResult.Completed;
		}
	}
}
