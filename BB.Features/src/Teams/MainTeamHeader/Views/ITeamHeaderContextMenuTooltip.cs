/*
 * Header context menu that raises info, find and help clicks, with a Hiding event and an animated
 * hide.
 */
using BB.UI.Controls;
using System;

namespace BB.Features.Teams.MainTeamHeader.Views
{
	public interface ITeamHeaderContextMenuTooltip : ITooltip
	{
		event Action TeamInfoClicked;
		event Action FindTeamClicked;
		event Action HelpTeamClicked;
		event Action Hiding;

		void AnimateHide();
	}
}
