/*
 * Passes the screen-edge offset through unchanged, so the tooltip is shifted just enough to stay
 * inside the projection.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.UI.Controls
{
	public abstract class OneWayTooltip : Tooltip
	{
		protected OneWayTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
		{
		}

		protected override Vector2D HandleOffset(Vector2D offset)
		{
			return offset;
		}
	}
}
