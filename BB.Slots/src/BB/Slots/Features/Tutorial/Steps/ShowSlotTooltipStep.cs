/*
 * Tutorial step that shows a clickable tooltip, named from its index and placed on a node in the
 * canvas scene.
 */
using System;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Slots.Features.Tutorial;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Tutorial.Steps
{
	public class ShowSlotTooltipStep : ClickableTooltipFocusStep<ITutorialStepsContext>
	{
		private readonly Func<ContainerNode, AbstractNode> _positionNodeLookup;

		public ShowSlotTooltipStep(TutorialStepId id, int index, Func<ContainerNode, AbstractNode> positionNodeLookup)
			: base(id, SlotTutorialUtils.GetTooltipName, new TooltipParams(index, false))
		{
			_positionNodeLookup = positionNodeLookup;
		}

		protected override Func<Vector2D> GetCustomPositionSource(ITutorialStepsContext context)
		{
			// The node is looked up once, and the returned delegate reads its world position on
			// every call, so the tooltip follows the node.
			var target = _positionNodeLookup(context.CanvasScene);
			return () => target.TransformModel.WorldTransform.Position;
		}
	}
}
