/*
 * Shows a single prize inside the opened chest. SetReward takes one of two branches by reward
 * type. Burger and DialKey rewards are drawn as item views sized to the whole prize and get no
 * amount label. All other rewards are built from the reward model, scaled into their placeholder
 * and labelled with the comma-separated amount.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    [SlotResource(SlotPackages.Main, "prize.object")]
    internal class BlitzyTreasurePrizeView : UiControl, IBlitzyTreasurePrizeView
    {
        private readonly IRewardViewFactory _rewardViewFactory;

        public BlitzyTreasurePrizeView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        public void SetReward(RewardModel reward)
        {
            IContentView rewardView;
            if (reward.Type == RewardType.Burger || reward.Type == RewardType.DialKey)
            {
                var placeholder = Content.FindById<ContainerNode>("prize_collection_placeholder");
                rewardView = _rewardViewFactory.Create(reward.Type, new Options
                {
                    Id = reward.ItemId,
                    Size = Content.BoundingRect.Size()
                });

                // The amount label is cleared for these rewards, which are shown by item id
                // instead of an amount.
                NodeUtils.ChangeText(Content, string.Empty, "tf_awards");

                placeholder.AddChild(rewardView);
            }
            else
            {
                var placeholder = Content.FindById<ContainerNode>("prize_placeholder");
                rewardView = _rewardViewFactory.Create(reward);

                NodeUtils.ChangeText(Content, reward.Amount.ToCommaSeparatedString(), "tf_awards");

                // This branch adds the view with KeepAspectFitOutside scaling, unlike the item
                // branch, which adds the view without scaling.
                placeholder.AddWithScaling(rewardView, stretchMode: StretchMode.KeepAspectFitOutside);
            }
        }
    }
}
