/*
 * Derives the chat scroll width from the whole screen projection rather than from the scroll
 * container's own bounds.
 */
using BB.Device;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Behaviors
{
	internal class MobileChatScrollWidthProvider : IChatScrollWidthProvider
	{
		private readonly IScreenInfo _screenInfo;

		public MobileChatScrollWidthProvider(IScreenInfo screenInfo)
		{
			_screenInfo = screenInfo;
		}

		public int GetWidth(ControlNode scrollContainer, int scrollBarWidth)
		{
			// Subtracts both padding values and one and a half scroll bar widths, then truncates;
			// for example, a width of 1280, padding 40 and 40, and a bar of 20 give 1280 − 40 − 40
			// − 30 = 1170.
			return (int)(scrollContainer.Game.GetCurrentProjection().Width
				- _screenInfo.Padding.X
				- _screenInfo.Padding.Width
				- scrollBarWidth * 1.5f);
		}
	}
}
