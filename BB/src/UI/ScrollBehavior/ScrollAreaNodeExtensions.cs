/*
 * Installs a fixed-window scroll behaviour on a scroll area and links it to the scroll bar of the
 * chosen mode. Touches on that bar update the behaviour from the node's content offset, and a
 * release makes it scroll to the closest window. The returned disposable detaches the handler from
 * whichever bars exist.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Events;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.UI.ScrollBehavior
{
	public static class ScrollAreaNodeExtensions
	{
		public static IDisposable SetupFixedWindowScrollBehaviour(this ScrollAreaNode node, ScrollMode scrollMode,
			float windowSize)
		{
			var behaviour = new FixedWindowScrollBehaviour(scrollMode, windowSize, node.GetFramePulse());
			node.ScrollBehaviour = behaviour;
			Action<WidgetNode, AbstractTouchEvent> onScrollBarTouchEvent = (sender, touch) => {
				OnScrollBarTouchEvent(node, behaviour, touch);
			};

			// Only vertical or horizontal mode hooks a bar; any other mode still installs the
			// behaviour but hooks no bar.
			switch (scrollMode)
			{
				case ScrollMode.Vertical:
					if (node.VerticalBar != null)
					{
						((WidgetNode)node.VerticalBar).TouchEvent += onScrollBarTouchEvent;
					}
					break;

				case ScrollMode.Horizontal:
					if (node.HorizontalBar != null)
					{
						((WidgetNode)node.HorizontalBar).TouchEvent += onScrollBarTouchEvent;
					}
					break;
			}

			return new DisposableSource(() => {
				if (node.VerticalBar != null)
				{
					((WidgetNode)node.VerticalBar).TouchEvent -= onScrollBarTouchEvent;
				}

				if (node.HorizontalBar != null)
				{
					((WidgetNode) node.HorizontalBar).TouchEvent -= onScrollBarTouchEvent;
				}
			});
		}

		private static void OnScrollBarTouchEvent(ScrollAreaNode node, FixedWindowScrollBehaviour behaviour, AbstractTouchEvent touch)
		{
			if (touch is UpEvent)
			{
				behaviour.ScrollToClosestWindow();
				return;
			}

			behaviour.UpdatePosition(node.ContentOffset);
		}
	}
}
