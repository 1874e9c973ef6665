/*
 * Keeps the requested position instead of shifting: a negative vertical offset, meaning the bottom
 * overflows, switches to showing from the top, anything else to showing from the bottom.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.UI.Controls
{
	public abstract class TwoWayTooltip : Tooltip
	{
		protected TwoWayTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
		{
		}

		protected override Vector2D HandleOffset(Vector2D offset)
		{
			if (offset.Y < 0)
			{
				ShowTooltipFromTop();
			}
			else
			{
				ShowTooltipFromBottom();
			}
			
			return Vector2D.Zero;
		}

		protected abstract void ShowTooltipFromTop();
		protected abstract void ShowTooltipFromBottom();
	}
}
