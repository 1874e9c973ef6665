/*
 * Builds the points-meter animation for one collected-points step, starting from the bar's current
 * value plus the points gained. Below the bar's maximum this is a single fill. At or above the
 * maximum, the bar fills to the top, resets to zero, plays the dice-collected effect, refreshes
 * the roll button and then fills with any leftover points. Durations and delays come from the UI
 * config in the data facade, and the returned action is not started here.
 */
using System.Collections.Generic;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Dice.Common.Animators
{
	internal class ProgressBarAnimator : IProgressBarAnimator
	{
		#region Private fields

		private readonly IDiceMinigameDataFacade _dataFacade;

		#endregion

		#region Constructor

		public ProgressBarAnimator(IDiceMinigameDataFacade dataFacade)
		{
			_dataFacade = dataFacade;
		}

		#endregion

		#region Interface implementation

		public AbstractAction GetProgressBarAction(IMinigameView minigameView,
		                                           CollectPointsStepActionModel stepAction,
		                                           bool rollsCountChanged)
		{
			ProgressBarNode progressBar = minigameView.PointsMeter.ProgressBar;

			float maxPoints = progressBar.Numeric.Max;

			// With Max 100, Value 80 and 50 collected points, current is 130, which takes the
			// overflow path below and leaves 30 for the final fill.
			float current = progressBar.Numeric.Value + stepAction.CollectedPoints;

			// Reaching the maximum exactly also takes this path: Value 70 plus 30 gives 100, the
			// remainder is 0, and the bar ends at zero with no final fill.
			if (current >= maxPoints)
			{
				List<AbstractAction> actions = new List<AbstractAction>();

				// Built only when the sequence reaches it, and it reads Max at that time.
				actions.Add(new LazyAction(() =>
				                           {
					                           return new AnimateProgressBarValueAction(progressBar,
					                                                                    progressBar.Numeric.Max,
					                                                                    _dataFacade.UiConfig.PointsMeterFillDurationMs,
					                                                                    MathHelper.LinearFloatInterpolationDelegate);
				                           }));

				actions.Add(new EmptyIntervalAction(_dataFacade.UiConfig.PointsMeterDelayMs));

				actions.Add(new FuncAction(() => { progressBar.Numeric.Value = 0f; }));

				actions.Add(new EmptyIntervalAction(_dataFacade.UiConfig.PointsMeterDelayMs));

				// The flag tells the effect whether a double-dice booster expiration is currently
				// set.
				actions.Add(minigameView.PointsMeter.GetDiceCollectedAction(_dataFacade.DoubleDiceBoosterExpiration.HasValue));

				actions.Add(new FuncAction(() =>
				                           {
					                           // RollsCount is read when this step runs, not when
					                           // the sequence is built.
					                           minigameView.RollButton.SetRollsCount(_dataFacade.RollsCount.ToCommaSeparatedString(),
					                                                                 rollsCountChanged);
				                           }));

				current -= maxPoints;

				if (current > 0f)
				{
					// Built lazily so this fill starts only after the reset to zero; the lambda
					// reads current after the subtraction above.
					actions.Add(new LazyAction(() =>
					                           {
						                           return new AnimateProgressBarValueAction(progressBar,
						                                                                    current,
						                                                                    _dataFacade.UiConfig.PointsMeterFillDurationMs,
						                                                                    MathHelper.LinearFloatInterpolationDelegate);
					                           }));
				}

				return new Sequence(actions);
			}

			return new AnimateProgressBarValueAction(progressBar,
			                                         current,
			                                         _dataFacade.UiConfig.PointsMeterFillDurationMs,
			                                         MathHelper.LinearFloatInterpolationDelegate);
		}

		#endregion
	}
}
