/*
 * Shows the side menu tooltip at a chosen node and moves its state node between the show and
 * default states as the base class reports it shown or hidden.
 */
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Factories;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Panels.Side.Menu
{
	class MenuPanelTooltipComponent : TooltipComponentBase
	{
		private readonly ControlNode _tooltipStates;
		private readonly ScrollAreaNode _scroll;

		public MenuPanelTooltipComponent(InputManager inputManager, ControlNode tooltipStates, ScrollAreaNode scroll) : base(inputManager, tooltipStates, true, false)
		{
			_tooltipStates = tooltipStates;
			_scroll = scroll;
		}

		public void ShowInPosition(ContainerNode node)
		{
			Show();
			// The world position is converted into the parent's local space, so the tooltip lands
			// on the node wherever the parent sits.
			var newPos = _tooltipStates.Parent.CalculateWorldToLocal(node.TransformModel.WorldTransform.Position);

			_tooltipStates.TransformModel.Position = newPos;
		}

		protected override void OnShown()
		{
			// Any scroll in progress is stopped when the tooltip appears.
			_scroll.ScrollBehaviour.Cancel();
			_tooltipStates.ToState("show");
		}

		protected override void OnHidden()
		{
			_tooltipStates.ToState("default");
		}

		protected override bool IsTouchAllowed(Point touchPoint)
		{
			return true;
		}
	}
}
