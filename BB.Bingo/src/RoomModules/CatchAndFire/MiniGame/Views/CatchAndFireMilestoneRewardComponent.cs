/*
 * Plays the milestone reward effect on the vfx node and exposes milestone_rewards_ph as the place
 * where reward content goes.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMilestoneRewardComponent : ICatchAndFireMilestoneRewardComponent
	{
		private readonly IControlComponentHolder _vfxStates;

		public CatchAndFireMilestoneRewardComponent(AbstractNode rootNode)
		{
			_vfxStates = rootNode.FindById<IControlComponentHolder>("vfx");
			RewardPlaceholder = rootNode.FindById<ContainerNode>("milestone_rewards_ph");
		}

		public ContainerNode RewardPlaceholder { get; }

		public AbstractAction GetShowAction()
		{
			// The reset to default happens when the action is built, not when it is run; only the
			// change to show is deferred.
			_vfxStates.ToState("default");
			return _vfxStates.ChangeStateAndWait("show");
		}

		public void SetShowState()
		{
			_vfxStates.ToState("default");
			_vfxStates.ToState("show");
		}
	}
}
