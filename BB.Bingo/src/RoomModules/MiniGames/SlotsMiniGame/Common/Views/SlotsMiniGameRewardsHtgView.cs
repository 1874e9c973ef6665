/*
 * Reward view for the city-title variant. Payrow states are set on the "reward_mobile_htg" node. A
 * currency reward shows its amount in the red label. A collection item is placed in the "htgItem"
 * container with appear and load animations, and it is kept so disposal can remove it.
 */
using BB.Assets;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal class SlotsMiniGameRewardsHtgView : SlotsMinigameRewardsViewBase, ISlotsMiniGameHtgRewardsView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _htgItemAnimation;
        private readonly ContainerNode _htgItemContainer;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _htgItemContainerAnimation;

        private IContentView _collectionItemView;

        /// <summary>
        /// Looked up on each access rather than cached, unlike the other nodes.
        /// </summary>
        protected override Monosyne.Scene.Components.IControlComponentHolder PayrowComponent =>
            _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("reward_mobile_htg");

        public SlotsMiniGameRewardsHtgView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager, rewardViewFactory)
        {
            _htgItemAnimation =
                rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("htg_item_animation");
            _htgItemContainerAnimation =
                rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("rewards_mobile_htg_anim");
            _htgItemContainer = rootNode.FindById<ContainerNode>("htgItem");
        }

        public override void SetReward(Features.Models.Rewards.RewardModel rewardModel)
        {
            // The base class first adds the reward graphic, and then the amount text is filled in.
            base.SetReward(rewardModel);
            string rewardText = rewardModel.Amount.ToCommaSeparatedString();
            RewardsRedTextNode.SetText(rewardText);
        }

        public override void SetCollectionItem(IContentView item)
        {
            // Kept so OnDispose can take the item back out of its container.
            _collectionItemView = item;
            // The red label is cleared because a collection item carries no amount.
            RewardsRedTextNode.SetText(string.Empty);
            _htgItemContainer.AddWithScaling(item);
            _htgItemContainerAnimation.ToState("appear");
            _htgItemAnimation.ToState("item_load");
        }

        protected override void OnDispose()
        {
            // Takes the stored item out before base disposal.
            _htgItemContainer.RemoveChild(_collectionItemView);
            base.OnDispose();
        }
    }
}
