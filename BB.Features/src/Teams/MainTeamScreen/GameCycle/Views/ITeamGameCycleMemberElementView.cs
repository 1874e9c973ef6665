using BB.Assets;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using System;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	/// <summary>
	/// Base for map elements that raise OnTeamMemberClicked with a TeamMemberTooltipViewModel.
	/// </summary>
	internal interface ITeamGameCycleMemberElementView : IContentView
	{
		event Action<TeamMemberTooltipViewModel> OnTeamMemberClicked;
	}
}
