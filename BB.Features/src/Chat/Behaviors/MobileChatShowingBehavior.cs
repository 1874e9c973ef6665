/*
 * Mobile chat display: the chat sits at the current projection's position and accepts every touch
 * while it is open. Opening turns off Teams in-game notifications until the chat closes, and the
 * handle returned by that call is kept between the two calls.
 */
using System;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chat.Views;
using BB.Features.InGameNotifications;
using BB.MonosyneExt;
using Monosyne;


namespace BB.Features.Chat.Behaviors
{
	internal class MobileChatShowingBehavior : ChatShowingBehaviorBase
	{
		private readonly INotificationService _notificationService;
		/// <summary>
		/// Handle from disabling Teams notifications; it is null until the first open.
		/// </summary>
		private IDisposable? _notificationDisposable;


		public MobileChatShowingBehavior(IUiFactory uiFactory,
		                                 NavigationStack navigationStack,
		                                 IChatViewsFactory chatViewsFactory,
		                                 INotificationService notificationService)
			: base(uiFactory, navigationStack, chatViewsFactory) => _notificationService = notificationService;


		protected override void OnCreate(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
		{
		}


		protected override Vector2D GetChatPosition(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
		{
			return chatCanvas.Game.GetCurrentProjection().Position();
		}


		protected override void OnTouchEvent(WidgetNode node, AbstractTouchEvent abstractTouchEvent)
		{
			// Every touch is accepted, and no touch closes the chat.
			abstractTouchEvent.Accept();
		}


		protected override void OnOpenChat()
		{
			// Notifications are disabled before the chat is shown.
			_notificationDisposable = _notificationService.Disable(NotificationType.Teams);
			Chat.Show();
		}


		protected override void OnCloseChat()
		{
			Chat.Hide();
			// Disposing the handle restores Teams notifications; the null check covers a close
			// with no prior open.
			_notificationDisposable.DisposeIfNotNull();
		}
	}
}
