/*
 * Join popup that resolves to a TeamNavigationModel and can be cancelled. It raises create, find,
 * invite, requests-center and Closed events.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Controllers;
using Monosyne;
using System;

namespace BB.Features.Teams.Join
{
	internal interface IJoinTeamPopup : IContentViewWithResult<TeamNavigationModel>, ICancallable
	{
		event Action CreateClicked;
		event Action FindClicked;
		event Action InviteClicked;
		event Action TeamRequestsCenterClicked;
		event Action Closed;

		/// <summary>
		/// Switches the popup to a kicked variant that names the team the user was removed from.
		/// </summary>
		void SetKickedView(string teamName);
		void Setup(TeamCostModel model);

		void ShowNotificationRedDot();
		void HideNotificationRedDot();
		void ShowNotificationTooltip();
	}
}
