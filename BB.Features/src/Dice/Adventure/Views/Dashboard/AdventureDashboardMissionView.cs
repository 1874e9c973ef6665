/*
 * One mission row on the adventure dashboard. The constructor binds the layout element, the goal
 * placeholder, the state holders, the rewards placeholder and the map button. The goal icon is
 * placed in the placeholder when the GoalIcon property is assigned. The mission state and the
 * instruction text are set through state holders, and map-button clicks are re-raised as
 * MapButtonClicked. On dispose, the view disposes the goal icon it holds.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
	internal class AdventureDashboardMissionView : UiControl, IAdventureDashboardMissionView
	{
		private readonly ContainerNode _goalPlaceholder;
		private readonly IControlComponentHolder _missionItemStates;
		private readonly IControlComponentHolder _instructionsStates;
		private readonly AbstractButtonNode _mapButtonNode;
		/// <summary>
		/// Current icon inside _goalPlaceholder. It is null until GoalIcon is first assigned.
		/// </summary>
		private IAdventureDashboardGoalIconView _goalIconView;

		/// <summary>
		/// Starts with an empty handler, so raising the event never meets a null delegate.
		/// </summary>
		public event Action MapButtonClicked = () => { };

		public AdventureDashboardMissionView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			LayoutItem = rootNode.FindById<BoundsLayoutElementNode>("mission");
			_goalPlaceholder = rootNode.FindById<ContainerNode>("goal_ph");
			_missionItemStates = rootNode.FindById<IControlComponentHolder>("states");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent( "rewards_ph" );
			_instructionsStates = rootNode.FindById<IControlComponentHolder>("instruction");
			_mapButtonNode = rootNode.FindById<AbstractButtonNode>("map_btn");
			_mapButtonNode.Clicked += () => MapButtonClicked();
		}

		/// <summary>
		/// AdventureDashboardView moves this element into its missions layout.
		/// </summary>
		public BoundsLayoutElementNode LayoutItem { get; }

		public IRewardsComponent RewardsComponent { get; }

		public IAdventureDashboardGoalIconView GoalIcon
		{
			get { return _goalIconView; }
			// Removes the previous icon before adding the new one, so the placeholder holds at
			// most one icon set through this property.
			set { _goalPlaceholder.RemoveChild(_goalIconView); _goalPlaceholder.AddChild(value); _goalIconView = value;}
		}

		/// <summary>
		/// Completed maps to "completed", Active to "current" and Inactive to "next". Any other
		/// value leaves the state unchanged and does not throw.
		/// </summary>
		public void SetState(MissionState state)
		{
			switch (state)
			{
				case MissionState.Completed:
					_missionItemStates.ToState("completed");
					break;
				case MissionState.Active:
					_missionItemStates.ToState("current");
					break;
				case MissionState.Inactive:
					_missionItemStates.ToState("next");
					break;
			}
		}

		public void SetInstructions(int goalId)
		{
			// For example, goalId 3 selects the instruction state "goal3".
			_instructionsStates.ToState($"goal{goalId}");
		}

		protected override void OnDispose()
		{
			// Disposes the icon only if one was assigned, then lets the base clean up.
			_goalIconView.DisposeIfNotNull();
			base.OnDispose();
		}

		public void EnableMapButton()
		{
			_mapButtonNode.Disabled = false;
		}

		public void DisableMapButton()
		{
			_mapButtonNode.Disabled = true;
		}
	}
}
