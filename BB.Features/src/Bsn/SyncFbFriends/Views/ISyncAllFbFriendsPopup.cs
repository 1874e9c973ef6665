using System;
using BB.Assets;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Views.Components;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
	using BB.Controllers;
	using ContentSystem.Scenes;
	using Core;
	using Monosyne.Scene.V3;

	/// <summary>
	/// Popup for syncing all friends; it can be cancelled.
	/// </summary>
	internal interface ISyncAllFbFriendsPopup : IContentViewWithResult<Monosyne.Unit>, ICancallable
	{
		event Action SyncClicked;
		event Action Shown;

		/// <summary>
		/// The factory builds the component on the popup's node, and the created component is
		/// returned.
		/// </summary>
		TComponent SetComponent<TComponent>(Func<AbstractNode, TComponent> componentFactory)
		where TComponent : ISyncAllFbFriendsComponent;
	}
}
