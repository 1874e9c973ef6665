/*
 * Game cycle map on which the player, single members, member groups with their tooltips,
 * milestones and pointers are added. It sets the user's progress, converts progress to a member
 * position and scrolls to a progress value. It resolves to Unit and can be cancelled.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	internal interface ITeamGameCycleMapView : IContentViewWithResult<Unit>, ITeamGameCycleMemberElementView, ICancallable
	{
		event Action<float, int> MembersGroupClicked;
		/// <summary>
		/// Milestone views keyed by integer, the same dictionary shape that AddMilestones takes.
		/// </summary>
		Dictionary<int, ITeamGameCycleMilestoneView> Milestones { get; }
		int MemberSize { get; }
		Vector2D RulePosition { get; }
		
		void SetUserProgress(float progress, int target);
		void AddPlayer(ITeamGameCyclePlayerView player);
		void AddMemberView(ITeamGameCycleMemberElementView memberView);
		void AddMembersGroupView(ITeamGameCycleMembersGroupView memberView, ITeamGameCycleGroupTooltip tooltip);
		void AddMilestones(Dictionary<int, ITeamGameCycleMilestoneView> milestones);
		void AddPointers(IReadOnlyList<ITeamGameCycleMilestonePointerView> pointers);
		/// <summary>
		/// Returns an IDisposable handle for the scroll binding, which the caller owns.
		/// </summary>
		IDisposable SetScroll(ScrollAreaNode scroll);
		void ScrollToProgress(float progress);
		float CalculateMemberPosition(float progress);
	}
}
