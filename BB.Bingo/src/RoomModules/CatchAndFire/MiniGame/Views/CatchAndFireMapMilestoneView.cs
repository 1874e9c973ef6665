/*
 * Drives one map milestone. Its main states (show, idle, collect and collected) run on the
 * milestone node, its size is a state on the skin node, and RewardsComponent wraps the
 * rewards_states node. Only SetShowStateAsync returns a task; the other methods switch state at
 * once.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMapMilestoneView : UiControl, ICatchAndFireMapMilestoneView
	{
		private readonly IControlComponentHolder _milestoneStates;
		private readonly IControlComponentHolder _sizeStates;

		public CatchAndFireMapMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// The milestone node is looked up as a ControlNode and stored through the
			// IControlComponentHolder field, which ControlNode implements.
			var milestoneState = rootNode.FindById<ControlNode>("milestone");
			_milestoneStates = milestoneState;
			_sizeStates = rootNode.FindById<IControlComponentHolder>("skin");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
		}

		public IRewardsComponent RewardsComponent { get; }

		public void SetCollectedState()
		{
			_milestoneStates.ToState("collected");
		}

		public void SetCollectState()
		{
			_milestoneStates.ToState("collect");
		}

		public System.Threading.Tasks.Task SetShowStateAsync()
		{
			return _milestoneStates.ToStateAsync("show");
		}

		public void SetIdleState()
		{
			_milestoneStates.ToState("idle");
		}

		public void SetSize(int sizeIndex)
		{
			// For example, SetSize(3) selects skin_3.
			_sizeStates.ToState($"skin_{sizeIndex}");
		}
	}
}
