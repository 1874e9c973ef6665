using BB.Assets;
using BB.Features.Teams.MainTeamScreen.GameCycle.Views;
using System;
using System.Collections.Generic;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	/// <summary>
	/// Marker for several members shown together. It is set from their group member views, its
	/// tooltip, the progress and the target, and it raises MembersGroupClicked with a float and an
	/// int.
	/// </summary>
	internal interface ITeamGameCycleMembersGroupView : ITeamGameCycleMemberElementView
	{
		event Action<float, int> MembersGroupClicked;

		void SetData(List<ITeamGameCycleGroupMemberView> views, ITeamGameCycleGroupTooltip tooltip, float progress, int target);
	}
}
