/*
 * View of one member inside a group, placed by layout and filled from a TeamMemberModel.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne.Layouts;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	internal interface ITeamGameCycleGroupMemberView : IContentView, ILayoutElementHolder
	{
		void SetData(TeamMemberModel model);
	}
}
