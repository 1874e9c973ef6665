/*
 * Dashboard icon showing a row of goals. The root state picks which goal layout is shown. Child
 * holders found as "goal0", "goal1" and so on hold each goal's state. Goal and mission indices
 * index the child list directly, so they must be within the number of children found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
	internal class AdventureDashboardGoalIconView : UiControl, IAdventureDashboardGoalIconView
	{
		private readonly IControlComponentHolder _goalsStates;
		private readonly IReadOnlyList<IControlComponentHolder> _goals;

		public AdventureDashboardGoalIconView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_goalsStates = (IControlComponentHolder)rootNode;
			// Search starts at index 0, so list position n is the node "goal{n}".
			_goals = rootNode.FindByIndexFormat<IControlComponentHolder>( "goal{0}", 0).ToList();
		}

		/// <summary>
		/// For example, goalId 2 moves the root to the state "goal2".
		/// </summary>
		public void SetGoalId(int goalId)
		{
			_goalsStates.ToState($"goal{goalId}");
		}

		/// <summary>
		/// Sets static states without animation. For example, Active on goal 1 puts "goal1" into
		/// "current_static". Any other enum value throws.
		/// </summary>
		public void SetState(int goalId, MissionState missionState)
		{
			// An index at or past the list's count throws ArgumentOutOfRangeException from the
			// list indexer.
			var goal = _goals[goalId];
			switch (missionState)
			{
				case MissionState.Completed:
					goal.ToState("completed_static");
					break;
				case MissionState.Active:
					goal.ToState("current_static");
					break;
				case MissionState.Inactive:
					goal.ToState("next");
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(missionState), missionState, null);
			}
		}

		/// <summary>
		/// Animated version of the Active state, using "current_anim".
		/// </summary>
		public Task ToActiveAsync(int missionIndex)
		{
			return _goals[missionIndex].ToStateAsync("current_anim");
		}

		public Task ToCompletedAsync(int missionIndex)
		{
			return _goals[missionIndex].ToStateAsync("completed_anim");
		}
	}
}
