/*
 * Wraps the hammer ladder round summary scene. It finds the ladder node, the big win state node
 * and a fly reward points component under the root node. It fills the big win amounts from a
 * ladder level model and plays the big win state. It also hands out the placeholders and world
 * points that reward flights start from or announce at.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
	internal class HammerLadderRewardSummaryView : RoundSummaryPartialViewBase, IHammerLadderRewardSummaryView, IRoundSummaryPartialView, IFlyRewardPointsContainer
	{
		const string LadderId = "meter_idle";
		const string FlyRewardStartPointPlaceholderId = "reward_first_ph";
		const string SpecialBoxCollectPointPlaceholderId = "box_open_ph";
		const string FlyRewardAnouncePointPlaceholderId = "anounce_placeholder";

		const string BigWinStateMachineId = "big_win";
		const string BigWinStatePlayId = "play";

		const string BigWinAmountTextHolderId = "amount";
		const string BigWinAmountTextId = "value_tf";

		const string BigWinOldAmountTextHolderId = "amount_old";
		const string BigWinOldAmountTextId = "tf_value";

		readonly ControlNode _bigWinStatesNode;
		readonly FlyRewardPointsComponent _flyRewardPointsComponent;


		public HammerLadderRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			LadderNode = _rootNode.FindById<ContainerNode>(LadderId);
			_bigWinStatesNode = _rootNode.FindById<ControlNode>(BigWinStateMachineId);
			_flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
		}

		public ContainerNode LadderNode { get; }

		/// <summary>
		/// CurrentRewards needs at least one entry, since First() throws otherwise; only the first
		/// reward's amount is shown.
		/// </summary>
		public void SetBigWinReward(HammerMinigameLadderLevelModel levelModel)
		{
			var textRendererNode = _bigWinStatesNode
				.FindById<ContainerNode>(BigWinAmountTextHolderId)
				.FindById<AbstractTextRendererNode>(BigWinAmountTextId);

			var oldTextRendererNode = _bigWinStatesNode
				.FindById<ContainerNode>(BigWinOldAmountTextHolderId)
				.FindById<AbstractTextRendererNode>(BigWinOldAmountTextId);

			textRendererNode.SetText(levelModel.CurrentRewards.First().Amount.ToCommaSeparatedString());
			// With no old rewards, the old amount text is emptied.
			oldTextRendererNode.SetText(levelModel.OldRewards.Any() ? levelModel.OldRewards.First().Amount.ToCommaSeparatedString() : string.Empty);
		}

		/// <summary>
		/// Moves the big win node to its play state and returns that task to the caller.
		/// </summary>
		public Task ShowBigWinAsync() => ((IControlComponentHolder)_bigWinStatesNode).ToStateAsync(BigWinStatePlayId);

		/// <summary>
		/// The reward type is not used, so every type starts from the same placeholder. Its point
		/// comes from TryCalculateWorldParamsRewardPoint, while the announce point comes from
		/// TryGetRewardPoint.
		/// </summary>
		public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
			=> _flyRewardPointsComponent.TryCalculateWorldParamsRewardPoint(FlyRewardStartPointPlaceholderId, out point);

		public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
			=> _flyRewardPointsComponent.TryGetRewardPoint(FlyRewardAnouncePointPlaceholderId, out point);

		public AbstractNode GetRewardStartPlaceholder() => _rootNode.FindById<AbstractNode>(FlyRewardStartPointPlaceholderId);

		public ContainerNode GetBoxOpenPlaceholder() => _rootNode.FindById<ContainerNode>(SpecialBoxCollectPointPlaceholderId);
	}
}
