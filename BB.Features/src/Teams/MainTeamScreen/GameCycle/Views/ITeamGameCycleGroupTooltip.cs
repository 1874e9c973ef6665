/*
 * Tooltip that lists grouped members. SetData takes their models, the shared progress and target,
 * the canvas and the config. As a member element view, it also raises member clicks.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using Monosyne;
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	internal interface ITeamGameCycleGroupTooltip : ITeamGameCycleMemberElementView, IContentView
	{
		void SetData(List<TeamMemberModel> models, float progress, int target, ContainerNode canvas, TeamsGameCycleConfig config);
		void Show();
	}
}
