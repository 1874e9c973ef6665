/*
 * Builds, without starting, the animation that reveals a credits gain. It shows the increase text,
 * waits for the delay, then counts the credits label up from 0 to the amount.
 */
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Actions;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Features.Dice.Common.Animators
{
	public class DiceCreditsAnimator : IDiceCreditsAnimator
	{
		#region Public methods

		public AbstractIntervalAction GetIncreaseCreditsAction(ICreditsAnimationPopupView view,
		                                                       int amount,
		                                                       int duration,
		                                                       int delay)
		{
			// The format "{0:n0}" gives grouped digits and no decimals, so under an English
			// culture 12500 shows as "12,500". The values in between come from linear integer
			// interpolation over the duration.
			return new SequenceInterval(new FuncIntervalAction(view.ShowIncreaseCreditsText),
			                            new EmptyIntervalAction(delay),
			                            new AnimateTextLabelIntValueAction(view.CreditsAmountTextNode,
			                                                               0,
			                                                               amount,
			                                                               duration,
			                                                               MathHelper.LinearIntInterpolationDelegate,
			                                                               "{0:n0}"));
		}

		#endregion
	}
}
