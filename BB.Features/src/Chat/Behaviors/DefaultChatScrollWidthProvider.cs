/*
 * Reports the scroll container's own bounding width and ignores the scroll bar width it is given.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Behaviors
{
	internal class DefaultChatScrollWidthProvider : IChatScrollWidthProvider
	{
		public int GetWidth(ControlNode scrollContainer, int scrollBarWidth)
		{
			return scrollContainer.BoundingRect.Width;
		}
	}
}
