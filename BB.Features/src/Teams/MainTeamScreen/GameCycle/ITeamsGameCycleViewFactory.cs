/*
 * Builds the game cycle map view for a TeamGameCycleModel inside the given canvas container node.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.GameCycle
{
	internal interface ITeamsGameCycleViewFactory
	{
		ITeamGameCycleMapView CreateTeamGameCycleMapView(TeamGameCycleModel model, ContainerNode canvas);
	}
}
