/*
 * Adds board-transition and teleport animations to the common meeple view. Each method returns an
 * action that switches the inherited PinAnimatedStates holder to a named state and waits for it.
 * Transitions have start and end states. Teleports forward and backward each have separate start,
 * loop and stop states, so a caller can run them one after another. No action runs until the
 * caller starts it.
 */
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
	internal class SnakesAndLaddersMeepleView : MeepleView, ISnakesAndLaddersMeepleView
	{
		public SnakesAndLaddersMeepleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
		}

		public AbstractAction GetStartTransitionAction()
		{
			// The minigame view starts this in parallel with the board, transition view and
			// scroll-button transition actions.
			return PinAnimatedStates.ChangeStateAndWait("transition_start");
		}

		public AbstractAction GetFinishTransitionAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("transition_end");
		}

		/// <summary>
		/// The forward set uses the "teleport_up_*" states and the backward set uses
		/// "teleport_down_*"; unlike the transition pair, these return interval actions.
		/// </summary>
		public AbstractIntervalAction GetStartTeleportForwardAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_up_start");
		}

		public AbstractIntervalAction GetTeleportForwardAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_up_loop");
		}

		public AbstractIntervalAction GetStopTeleportForwardAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_up_stop");
		}

		public AbstractIntervalAction GetStartTeleportBackwardsAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_down_start");
		}

		public AbstractIntervalAction GetTeleportBackwardsAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_down_loop");
		}

		public AbstractIntervalAction GetStopTeleportBackwardsAction()
		{
			return PinAnimatedStates.ChangeStateAndWait("teleport_down_stop");
		}
	}
}
