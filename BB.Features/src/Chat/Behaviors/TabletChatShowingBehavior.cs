/*
 * Tablet chat display: the chat is placed where the widget container sits, and a touch outside it
 * closes it. OnCreate records the chat's world rectangle, which OnTouchEvent later tests, so
 * OnCreate must run before touches arrive.
 */
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chat.Views;


namespace BB.Features.Chat.Behaviors
{
	internal class TabletChatShowingBehavior : ChatShowingBehaviorBase
	{
		/// <summary>
		/// World-space bounds of the chat; they are set in OnCreate from the container position and
		/// Chat.Size.
		/// </summary>
		Rectangle _chatWorldRect = new();


		public TabletChatShowingBehavior(IUiFactory uiFactory,
		                                 NavigationStack navigationStack,
		                                 IChatViewsFactory chatViewsFactory)
			: base(uiFactory, navigationStack, chatViewsFactory)
		{
		}


		protected override void OnCreate(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
		{
			// The container's local position is mapped through its parent into world space.
			var p = widgetContainerNode.Parent!.CalculateLocalToWorld(widgetContainerNode.TransformModel.Position);
			_chatWorldRect = new Rectangle(p, Chat.Size);
		}


		protected override Vector2D GetChatPosition(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
		{
			var p = widgetContainerNode.Parent!.CalculateLocalToWorld(widgetContainerNode.TransformModel.Position);
			// The same world point is converted into the chat canvas's local space, so the chat
			// lines up with the widget container.
			return chatCanvas.CalculateWorldToLocal(p);
		}


		protected override void OnTouchEvent(WidgetNode node, AbstractTouchEvent abstractTouchEvent)
		{
			if (abstractTouchEvent is TouchEvent touchEvent)
			{
				// A touch inside the chat is accepted and any other touch closes it; events that
				// are not TouchEvent are ignored.
				if (_chatWorldRect.Contains(touchEvent.Touch.Location))
				{
					abstractTouchEvent.Accept();
				}
				else
				{
					CloseChat();
				}
			}				
		}


		protected override void OnOpenChat()
		{
			// The chat opens with an animation, while closing hides it at once.
			Chat.AnimatedShow();
		}


		protected override void OnCloseChat()
		{
			Chat.Hide();
		}
	}
}
