/*
 * Standard reward view. The root node itself takes the payrow states. Setting a reward shows its
 * amount in red, clears the white label and plays the "anim" state on the reward animation node.
 */
using BB.Assets;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal class SlotsMiniGameRewardsView : SlotsMinigameRewardsViewBase, ISlotsMiniGameRewardsView
    {
        private readonly ContainerNode _collectionContainer;
        private readonly ControlNode _animationNode;
        private IContentView _collectionItemView;

        /// <summary>
        /// The root is cast directly, so it must implement the component-holder interface or this
        /// getter throws InvalidCastException.
        /// </summary>
        protected override Monosyne.Scene.Components.IControlComponentHolder PayrowComponent =>
            (Monosyne.Scene.Components.IControlComponentHolder)_rootNode;

        public SlotsMiniGameRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager, rewardViewFactory)
        {
            _collectionContainer = rootNode.FindById<ContainerNode>("collection_placeholder");
            _animationNode = rootNode.FindById<ControlNode>("reward_anim");
        }

        public override void SetReward(Features.Models.Rewards.RewardModel rewardModel)
        {
            base.SetReward(rewardModel);
            string rewardText = rewardModel.Amount.ToCommaSeparatedString();
            RewardsRedTextNode.SetText(rewardText);
            RewardsWhiteTextNode.SetText(string.Empty);
            // The animation state is started only after both labels are set.
            _animationNode.ToState("anim");
        }

        public override void SetCollectionItem(IContentView item)
        {
        }

        protected override void OnDispose()
        {
            // Removes the stored collection item before base disposal.
            _collectionContainer.RemoveChild(_collectionItemView);
            base.OnDispose();
        }
    }
}
