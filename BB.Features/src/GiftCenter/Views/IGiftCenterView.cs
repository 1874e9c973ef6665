/*
 * Main gift center window. It exposes separate FriendsCanvas and InboxCanvas containers and an
 * AnimationLayer for child views, and it raises back and info clicks. It switches between inbox
 * and send/request through awaitable Task transitions, returns a Unit result and implements
 * ICancallable.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
	public interface IGiftCenterView : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
	{
		ContainerNode FriendsCanvas
		{
			get;
		}

		ContainerNode InboxCanvas
		{
			get;
		}

		AnimationLayer AnimationLayer
		{
			get;
		}

		event Action OnBackClick;

		event Action OnInfoClicked;

		void SendRequestOnly();

		void HideTitle();

		Task TransitionToInboxAsync();

		Task TransitionToSendRequestAsync();

		void ShowSendRequest();

		void Hide();

		Task HideTitleAsync();
	}
}
