/*
 * Team header view that raises invite, requests-center, context-menu and team-info clicks. It is
 * set up from a TeamModel and a logo id, and exposes anchors for its tooltips.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Teams.MainTeamHeader.Views
{
	public interface ITeamHeaderView : IContentView
	{
		event Action InviteClicked;
		event Action TeamRequestsCenterClicked;
		event Action ContextMenuClicked;
		event Action TeamInfoClicked;

		/// <summary>
		/// Node in which the context menu tooltip is placed.
		/// </summary>
		ControlNode ContextMenuTooltipPlaceholder { get; }
		Vector2D InviteButtonTooltipPosition { get; }

		/// <summary>
		/// The logo id is passed separately from the TeamModel.
		/// </summary>
		void SetupHeader(TeamModel teamInfo, string logoId);
		void ShowNotificationRedDot();
		void HideNotificationRedDot();
		void EnableInviteButton();
		void DisableInviteButton();
		void ShowActiveRequestsTooltip();
	}
}
