/*
 * Holds one additional milestone reward. SetRewardView puts reward content into the reward_ph
 * placeholder through AddWithScalingAndExpandContainerHorizontally, and GetShowAction returns an
 * action that changes additional_reward to show and waits.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMilestoneRewardView : UiControl, ICatchAndFireMilestoneRewardView, ICatchAndFireRewardView
	{
		private readonly IControlComponentHolder _rewardStates;
		private readonly ContainerNode _rewardPlaceholder;

		public CatchAndFireMilestoneRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_rewardStates = rootNode.FindById<IControlComponentHolder>("additional_reward");
			_rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
		}

		/// <summary>
		/// Building the action changes no state; the switch happens only when the caller runs the
		/// returned action.
		/// </summary>
		public AbstractAction GetShowAction()
		{
			return _rewardStates.ChangeStateAndWait("show");
		}

		public void SetRewardView(IContentView view)
		{
			_rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
		}
	}
}
