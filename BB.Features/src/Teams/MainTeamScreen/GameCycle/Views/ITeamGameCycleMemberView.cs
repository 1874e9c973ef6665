using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	/// <summary>
	/// One member marker on the map, filled from a member model and a target, with a bounding
	/// container.
	/// </summary>
	internal interface ITeamGameCycleMemberView : ITeamGameCycleMemberElementView
	{
		ContainerNode BoundingContainer { get; }
		
		void SetData(TeamMemberModel model, int target);
	}
}
