/*
 * Shows the meeple moving from one board to the next. It exposes the node where the meeple starts
 * and two actions that switch the "meeple_transition_cont" holder to "transition_start" or
 * "transition_end" and wait. The minigame view runs these actions in parallel with its own
 * transition actions.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
	internal class SnakesAndLaddersMeepleTransitionView : UiControl, ISnakesAndLaddersMeepleTransitionView
	{
		private readonly IControlComponentHolder _transitionStates;

		private readonly ContainerNode _meeplePlaceholder;

		public SnakesAndLaddersMeepleTransitionView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_meeplePlaceholder = rootNode.FindById<ContainerNode>("meeple_start_ph");
			_transitionStates = rootNode.FindById<IControlComponentHolder>("meeple_transition_cont");
		}

		public ContainerNode MeeplePlaceholder => _meeplePlaceholder;

		public AbstractAction GetStartTransitionAction()
		{
			// The action does nothing until a caller starts it; SnakesAndLaddersMinigameView
			// starts it inside a Parallel with the other transition actions.
			return _transitionStates.ChangeStateAndWait("transition_start");
		}

		public AbstractAction GetFinishTransitionAction()
		{
			return _transitionStates.ChangeStateAndWait("transition_end");
		}
	}
}
