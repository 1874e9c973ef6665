/*
 * Adds three animation steps for the extra-dice throw, all on the inherited ThrowingDiceStates
 * holder. Each method returns an action that waits for its state to finish, so the caller can
 * chain appear, looping and looped in that order.
 */
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Views
{
   	internal class ThrowingExtraDiceView : ThrowingDiceView,IThrowingExtraDiceView
	{
		public ThrowingExtraDiceView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager) {}

	    public AbstractIntervalAction GetAppearAction()
	    {
	        return ThrowingDiceStates.ChangeStateAndWait("appear");
	    }

	    public AbstractIntervalAction GetLoopAction()
	    {
	        return ThrowingDiceStates.ChangeStateAndWait("looping");
	    }

	    public AbstractIntervalAction GetStopLoopingAction()
	    {
	        return ThrowingDiceStates.ChangeStateAndWait("looped");
	    }
	}
}
