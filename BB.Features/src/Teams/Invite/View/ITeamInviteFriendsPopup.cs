/*
 * Invite-friends popup with a Unit result. It exposes search, scroll list and loading bar
 * components, and raises SelectClicked with a row's model and view plus InviteClicked. Setters
 * show counts, available spots, a disclaimer and the notification states.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Teams.Invite.View
{
	public interface ITeamInviteFriendsPopup : IContentViewWithResult<Unit>
	{
		ISearchComponent SearchComponent { get; }

		IScrollableListComponent ScrollableListComponent { get; }

		ILoadingBarComponent LoadingBarComponent { get; }

		event Action<Models.TeamInviteFriendsTemplateModel, TeamInviteFriendsTemplateView> SelectClicked;
		event Action InviteClicked;

		/// <summary>
		/// Three separate notification states: empty, no friends and no search results.
		/// </summary>
		void SetEmptyNotification();
		void SetNoFriendsNotification();
		void SetNoResultsNotification();
		void SetSelectedUsersCount(int count);
		void SetFriendsCount(int count);
		/// <summary>
		/// Enable and disable are separate calls, so the caller must keep the invite button state
		/// in step with the selection.
		/// </summary>
		void EnableInviteButton();
		void DisableInviteButton();
		void ShowFriendsCountIndication();
		void HideFriendsCountIndication();
		void SetAvailableSpotsCount(int count);
		void SetDisclaimerLabelVisibility(bool visible);
	}
}
