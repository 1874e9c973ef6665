/*
 * Player marker on the map, filled from a member model and a target. It exposes a rule position
 * and a bounding container.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	internal interface ITeamGameCyclePlayerView : IContentView
	{
		Vector2D RulePosition { get; }
		ContainerNode BoundingContainer { get; }
		
		void SetData(TeamMemberModel model, int target);
	}
}
