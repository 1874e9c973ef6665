/*
 * Plays the final milestone's animation states on the milestone node and hosts the final rewards
 * container under that same node. The state ids carry letter prefixes from a_ to g_. Methods
 * without Async switch state at once, while the Async ones return the ToStateAsync task so the
 * caller can wait on the transition. The rewards container view is supplied from outside through
 * AddFinalRewardsContainerView and is null until then.
 */
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMapFinalMilestoneView : UiControl, ICatchAndFireMapFinalMilestoneView
	{
		private readonly IControlComponentHolder _milestoneStates;
		private readonly ControlNode _finalRewardsContainerNode;

		public CatchAndFireMapFinalMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_milestoneStates = rootNode.FindById<IControlComponentHolder>("milestone");
			_finalRewardsContainerNode = rootNode.FindById<ControlNode>("milestone");
		}

		public ICatchAndFireMapFinalRewardsContainerView MapFinalRewardsContainerView { get; private set; }

		public System.Threading.Tasks.Task SetStartReactionStateAsync()
		{
			return _milestoneStates.ToStateAsync("b_damage_begin");
		}

		public System.Threading.Tasks.Task SetEndReactionStateAsync()
		{
			return _milestoneStates.ToStateAsync("d_damage_end");			
		}

		public void SetReactionState()
		{
			_milestoneStates.ToState("c_damage_reaction_repeat");
		}

		public System.Threading.Tasks.Task SetDefeatStateAsync()
		{
			return _milestoneStates.ToStateAsync("e_to_love");
		}

		public void SetDefeatIdleState()
		{
			_milestoneStates.ToState("f_idle_love_repeat");
		}

		public System.Threading.Tasks.Task SetFinishStateAsync()
		{
			return _milestoneStates.ToStateAsync("g_end");
		}

		public void SetIdleState()
		{
			_milestoneStates.ToState("a_idle_evil_repeat");
		}

		public void AddFinalRewardsContainerView(ICatchAndFireMapFinalRewardsContainerView view)
		{
			// The view is kept so callers can reach it through MapFinalRewardsContainerView, and
			// it is also attached as a child of the milestone node.
			MapFinalRewardsContainerView = view;
			_finalRewardsContainerNode.AddChild(MapFinalRewardsContainerView);
		}
	}
}
