#nullable enable
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.Views.Components;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
	using BB.Controllers;
	using ContentSystem.Scenes;
	using Core;

	/// <summary>
	/// Popup for choosing which friends to sync; it can be cancelled.
	/// </summary>
	public interface ISyncFbFriendsPopup : IContentViewWithResult<Monosyne.Unit>, ICancallable
	{
		event Action<string>                                                              SearchChanged;
		/// <summary>
		/// The int identifies the clicked user in the list.
		/// </summary>
		event Action<int>                                                                 OnUserClicked;
		event Action                                                                      SelectAllClicked;
		event Action                                                                      Shown;
		event Action                                                                      SyncClicked;

		void UpdateData(List<FriendToSyncViewModel> friends);
		/// <summary>
		/// Shows count out of max, for example 5 of 20.
		/// </summary>
		void SelectedFriendsText(int count, int max);
		/// <summary>
		/// When active is false the select-all button is off.
		/// </summary>
		void SetupSelectAllButton(bool active);
	}
}
