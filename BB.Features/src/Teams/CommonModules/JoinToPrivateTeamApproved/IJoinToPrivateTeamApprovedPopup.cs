/*
 * Popup with a Unit result that takes a team name and a logo path and raises GoToTeamClicked.
 */
using BB.Assets;
using Monosyne;
using System;

namespace BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved
{
	public interface IJoinToPrivateTeamApprovedPopup : IContentViewWithResult<Unit>
	{
		event Action GoToTeamClicked;

		void SetTeamName(string name);
		void SetTeamAvatar(string logoPath);
	}
}
