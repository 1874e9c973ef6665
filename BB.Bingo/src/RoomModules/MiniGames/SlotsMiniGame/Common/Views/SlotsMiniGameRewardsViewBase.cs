/*
 * Shared base for the slot reward views. It finds the reward symbol, the two text labels and the
 * reward placeholder. It records which payrow fired and switches the subclass's payrow component
 * to the matching state. It adds a factory-made reward view to the placeholder. Subclasses choose
 * the payrow component and decide how the labels and collection items are shown.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal abstract class SlotsMinigameRewardsViewBase : UiControl, ISlotsMiniGameRewardsViewBase
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ContainerNode _rewardContainer;

        protected readonly AbstractTextRendererNode RewardsWhiteTextNode;
        protected readonly AbstractTextRendererNode RewardsRedTextNode;
        protected readonly ControlNode RewardSymbol;

        /// <summary>
        /// Last index passed to OnPayrow; it stays 0 until OnPayrow is called.
        /// </summary>
        protected int PayrowId;

        /// <summary>
        /// Supplied by each subclass; it receives the "payrow_N" states.
        /// </summary>
        protected abstract Monosyne.Scene.Components.IControlComponentHolder PayrowComponent { get; }

        protected SlotsMinigameRewardsViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;

            RewardSymbol = rootNode.FindById<ControlNode>("reward_symbol");
            RewardsWhiteTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_rewards_white");
            RewardsRedTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_rewards_red");
            _rewardContainer = rootNode.FindById<ContainerNode>("reward_placeholder");
        }

        /// <summary>
        /// For example, index 3 stores 3 in PayrowId and switches the payrow component to
        /// "payrow_3".
        /// </summary>
        public void OnPayrow(int index)
        {
            PayrowId = index;
            PayrowComponent.ToState($"payrow_{index}");
        }

        /// <summary>
        /// Subclasses call this first and then set their labels. Each call adds one more scaled
        /// reward view to the placeholder.
        /// </summary>
        public virtual void SetReward(RewardModel rewardModel)
        {
            RewardSymbol.ToState("reward");

            var rewardView = _rewardViewFactory.Create(rewardModel);

            _rewardContainer.AddWithScaling(rewardView);
        }

        public abstract void SetCollectionItem(IContentView item);
    }
}
