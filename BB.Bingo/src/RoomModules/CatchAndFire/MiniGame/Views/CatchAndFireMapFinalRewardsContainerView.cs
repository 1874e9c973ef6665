/*
 * Controls the final rewards container. One holder switches rewards_lock to unlock, another hides
 * reward_container_holder asynchronously, and RewardsComponent wraps the rewards_states node found
 * under the same root.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMapFinalRewardsContainerView : UiControl, ICatchAndFireMapFinalRewardsContainerView
	{
		private readonly IControlComponentHolder _lockStates;
		private readonly IControlComponentHolder _rewardsStates;

		public CatchAndFireMapFinalRewardsContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_lockStates = rootNode.FindById<IControlComponentHolder>("rewards_lock");
			_rewardsStates = rootNode.FindById<IControlComponentHolder>("reward_container_holder");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
		}

		public IRewardsComponent RewardsComponent { get; }

		public void SetUnlockState()
		{
			_lockStates.ToState("unlock");
		}

		/// <summary>
		/// Unlike SetUnlockState, this hands back the ToStateAsync task, so the caller can await
		/// the hide before going on.
		/// </summary>
		public System.Threading.Tasks.Task SetHideRewardsStateAsync()
		{
			return _rewardsStates.ToStateAsync("hide");
		}
	}
}
