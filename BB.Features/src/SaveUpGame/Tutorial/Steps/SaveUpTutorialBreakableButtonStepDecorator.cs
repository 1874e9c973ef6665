/*
 * Gives its base delegates that attach and detach one handler on the Clicked event of every given
 * button, so a click on any of them reaches it; breakResult, Continue by default, passes through.
 */
using BB.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
	internal class SaveUpTutorialBreakableButtonStepDecorator : SaveUpTutorialBreakableEventStepDecorator
	{
		public SaveUpTutorialBreakableButtonStepDecorator(ISaveUpTutorialStep innerStep, AbstractButtonNode[] buttons, SaveUpTutorialStepResult breakResult = SaveUpTutorialStepResult.Continue)
			: base(innerStep, delegate(System.Action a)
			{
				buttons.ForEach(delegate(AbstractButtonNode b)
				{
					b.Clicked += a;
				});
			}, delegate(System.Action a)
			{
				buttons.ForEach(delegate(AbstractButtonNode b)
				{
					b.Clicked -= a;
				});
			}, breakResult)
		{
		}
	}
}
