/*
 * Shows or hides one lobby widget slot backed by a bounds layout element, and exposes its
 * widget_ph container as the place for the widget's content.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	public class LobbyWidgetLayoutComponent : ILobbyWidgetLayoutComponent
	{
		private readonly BoundsLayoutElementNode _layoutElementNode;

		public ContainerNode Placeholder { get; }

		public LobbyWidgetLayoutComponent(BoundsLayoutElementNode layoutElementNode)
		{
			_layoutElementNode = layoutElementNode;
			Placeholder = layoutElementNode.FindByIdAndVerify<ContainerNode>("widget_ph");
		}

		public void Show()
		{
			// Show and Hide always set Ignore and Hidden together, so the layout flag and the
			// node's visibility stay in step.
			_layoutElementNode.LayoutElement.Ignore = false;
			_layoutElementNode.Hidden = false;
		}

		public void Hide()
		{
			_layoutElementNode.LayoutElement.Ignore = true;
			_layoutElementNode.Hidden = true;
		}
	}
}
