/*
 * Shows and hides a scroll bar by toggling a component's Visible flag; the component is hidden as
 * soon as the behavior is constructed.
 */
using Monosyne.Components;
using Monosyne.Scene;

namespace BB.UI.ScrollBehavior {
	public class VisibilityScrollBarHideBehavior : ScrollBarHideBehavior {
		private readonly GameComponent _component;

		public VisibilityScrollBarHideBehavior(GameComponent component) {
			_component = component;
			_component.Visible = false;
		}

		public override void Show() {
			_component.Visible = true;
		}

		public override void Hide() {
			_component.Visible = false;
		}
	}
}
