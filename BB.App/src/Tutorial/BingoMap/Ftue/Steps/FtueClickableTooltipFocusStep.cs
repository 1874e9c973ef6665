/*
 * Wraps the base clickable tooltip step with two optional analytics callbacks. The impression
 * callback fires before the base step runs, and the click callback fires after it returns. The
 * setters return this so calls can be chained, and any callback left unset is skipped.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.App.Tutorial.BingoMap.Ftue.Steps
{
	public class FtueClickableTooltipFocusStep : ClickableTooltipFocusStep<IFtueMapTutorialStepsContext>
	{
		private Action _analyticsImpression;
		private Action _analyticsClick;

		public FtueClickableTooltipFocusStep(TutorialStepId id, Func<int, string> tooltipNameFactory, TooltipParams tooltipParameters)
				: base(id, tooltipNameFactory, tooltipParameters)
		{
		}

		public FtueClickableTooltipFocusStep WithAnalyticsImpression(Action analyticsImpression)
		{
			_analyticsImpression = analyticsImpression;
			return this;
		}

		public FtueClickableTooltipFocusStep WithAnalyticsClick(Action analyticsClick)
		{
			_analyticsClick = analyticsClick;
			return this;
		}

		protected override async Task<Core.IOperationResult> ExecuteInternalAsync(IFtueMapTutorialStepsContext context)
		{
			_analyticsImpression?.Invoke();
			var result = await base.ExecuteInternalAsync(context);
			// The base result is not checked, so this fires after any result the base returns. It
			// does not fire if the base throws.
			_analyticsClick?.Invoke();
			return result;
		}
	}
}
