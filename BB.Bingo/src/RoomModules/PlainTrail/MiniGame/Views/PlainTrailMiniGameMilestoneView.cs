/*
 * Represents one milestone on the mini-game race track. It can be placed horizontally, switched
 * between its "win" and "completed" mode states, and given reward views scaled into its
 * placeholders. Main reward placeholders are gathered once by the "reward_ph_{0}" index pattern,
 * and the additional reward has a single placeholder.
 */
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameMilestoneView : UiControl, IPlainTrailMiniGameMilestoneView, IPlainTrailMilestoneWithAdditionalReward
	{
		private readonly IControlComponentHolder _modeStates;
		private readonly ContainerNode _additionalRewardPlaceholder;
		private readonly ContainerNode[] _mainRewardsPlaceholders;

		public PlainTrailMiniGameMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
			_additionalRewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("additional_reward_ph");
			_mainRewardsPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}").ToArray();
		}

		public void SetPosition(float positionX)
		{
			// Only X changes; Y keeps whatever the layout gave the node.
			Content.TransformModel.PositionX = positionX;
		}

		public void SetStateWin()
		{
			_modeStates.ToState("win");
		}

		public void SetStateComplete()
		{
			_modeStates.ToState("completed");
		}

		public void SetMainReward(IContentView view, int rewardIndex)
		{
			// rewardIndex must lie within the gathered placeholders, otherwise the array access
			// throws.
			_mainRewardsPlaceholders[rewardIndex].AddWithScaling(view, StretchMode.Inside);
		}

		public void SetAdditionalReward(IContentView view)
		{
			_additionalRewardPlaceholder.AddWithScaling(view, StretchMode.Inside);
		}
	}
}
