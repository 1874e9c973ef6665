using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    /// <summary>
    /// One prize: the reward's view in the placeholder and its amount.
    /// </summary>
    internal class BettingGameRewardView : UiControl, IBettingGameRewardView
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _amountText;

        public BettingGameRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_placeholder");
            _amountText = rootNode.FindById<AbstractTextRendererNode>("tf_amount");
        }

        /// <summary>
        /// Replaces the reward shown before; an amount of zero or less leaves the text empty.
        /// </summary>
        public void SetReward(RewardModel reward)
        {
            _rewardPlaceholder.RemoveAllChildren();
            _rewardPlaceholder.AddWithScaling(_rewardViewFactory.Create(reward));
            _amountText.ChangeText(reward.Amount > 0 ? reward.Amount.ToCommaSeparatedString() : string.Empty);
        }
    }
}
