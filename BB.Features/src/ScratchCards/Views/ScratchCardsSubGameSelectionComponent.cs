/*
 * Binds a card model to its selection tile: the current and crossed-out price, a max-win badge
 * with credits text, an optional second reward item and an optional promo badge, with their views
 * built by the reward view factory. Clicks on the tile button are forwarded as Selected until
 * Dispose detaches the handler. Previously created reward views are removed before new ones are
 * added, so repeated SetData calls replace views rather than stack them.
 */
using System;
using System.Linq;

using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameSelectionComponent : IScratchCardsSubGameSelectionComponent
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ButtonNode _selectionButton;
        private readonly IControlComponentHolder _badgeControl;
        private readonly AbstractTextRendererNode _badgeCreditsText;
        private readonly IControlComponentHolder _costControl;
        private readonly AbstractTextRendererNode _costText;
        private readonly AbstractTextRendererNode _oldCostText;
        private readonly ContainerNode _itemContainer;
        private readonly ContainerNode _itemBadgeContainer;
        private readonly IControlComponentHolder _itemBadgeStates;

        private IContentView _itemBadgeRewardView;
        private IContentView _secondRewardView;

        public event Action Selected = () => { };

        /// <summary>
        /// True only when the item_badge node has a content_ph container; without it, SetData skips
        /// promo badge handling.
        /// </summary>
        public bool IsItemBadgeSupported => _itemBadgeContainer != null;

        public ScratchCardsSubGameSelectionComponent(
            ContainerNode container,
            IRewardViewFactory rewardViewFactory
        )
        {
            _rewardViewFactory = rewardViewFactory;

            _selectionButton = container.FindById<ButtonNode>("game_btn");
            _selectionButton.Clicked += OnSelectionButtonClicked;

            ContainerNode rewardBadgeContainer = container.FindById<ContainerNode>("badge_cont");
            _badgeControl = rewardBadgeContainer.FindById<IControlComponentHolder>("badge");
            _badgeCreditsText = rewardBadgeContainer.FindById<AbstractTextRendererNode>("tf_credits");

            ContainerNode valueContainer = container.FindById<ContainerNode>("value_cont");
            _costControl = valueContainer.FindById<IControlComponentHolder>("values");
            _costText = valueContainer.FindById("amount_text_holder").FindById<AbstractTextRendererNode>("reward_txt");
            _oldCostText = valueContainer.FindById("amount_old_text_holder").FindById<AbstractTextRendererNode>("reward_txt");

            _itemContainer = container.FindById<ContainerNode>("item_ph");
            // The null-conditional lookup lets layouts without an item_badge node use this
            // component.
            _itemBadgeContainer = container.FindById("item_badge")?.FindById<ContainerNode>("content_ph");
            _itemBadgeStates = container.FindById<IControlComponentHolder>("item_badge");
        }

        /// <summary>
        /// Write-only; disabling the component disables only the selection button.
        /// </summary>
        public bool Enabled
        {
            set => _selectionButton.Disabled = !value;
        }

        public void SetData(ScratchCardsCardModel model)
        {
            _costText.ChangeText(model.Price.Current.ToCommaSeparatedString());

            // A non-null old price switches to the cross state and fills the struck-out amount;
            // otherwise the normal state shows only the current price.
            if (model.Price.Old != null)
            {
                _costControl.ToState("cross");

                _oldCostText.ChangeText(model.Price.Old.Value.ToCommaSeparatedString());
            }
            else
            {
                _costControl.ToState("normal");
            }

            // Scratch card points are left out, so only other reward types count toward the choice
            // between the single and mixed badge.
            var rewards = model.MaxWinByRewards
                .Where(r => r.Type != RewardType.ScratchCardsPoints)
                .ToArray();

            // Exactly one remaining reward selects default; zero rewards, or two or more, select
            // item. For example, credits plus an item gives item.
            _badgeControl.ToState(rewards.Length == 1 ? "default" : "item");

            // Credits fill the badge text, and every other reward the factory supports goes to the
            // item slot. With several such rewards, each replaces the one before, so the final one
            // stays shown. Unsupported rewards are skipped.
            foreach (RewardModel reward in rewards)
            {
                if (reward.Type == RewardType.Credits)
                {
                    _badgeCreditsText.ChangeText(reward.Amount.ToCommaSeparatedString());
                }
                else if (_rewardViewFactory.IsSupported(reward))
                {
                    SetSecondReward(reward);
                }
            }

            if (IsItemBadgeSupported)
            {
                if (model.IsBadgeActive)
                {
                    SetItemBadgeReward(model.PromoBadgeReward);
                }
                else
                {
                    // An inactive badge returns the badge node to default but leaves any earlier
                    // badge view in its container.
                    _itemBadgeStates.ToState("default");
                }
            }
        }

        public void Dispose()
        {
            _selectionButton.Clicked -= OnSelectionButtonClicked;
        }

        private void OnSelectionButtonClicked()
        {
            Selected();
        }

        private void SetItemBadgeReward(RewardModel reward)
        {
            // Removing the previous view keeps repeated SetData calls from stacking badge views.
            if (_itemBadgeRewardView != null)
            {
                _itemBadgeContainer.RemoveChild(_itemBadgeRewardView);
            }

            _itemBadgeRewardView = _rewardViewFactory.Create(reward, null);
            _itemBadgeContainer.AddWithScaling(_itemBadgeRewardView, StretchMode.ToFit);
            _itemBadgeStates.ToState("show");
        }

        private void SetSecondReward(RewardModel reward)
        {
            if (_secondRewardView != null)
            {
                _itemContainer.RemoveChild(_secondRewardView);
            }

            _secondRewardView = _rewardViewFactory.Create(reward, null);
            _itemContainer.AddWithScaling(_secondRewardView, StretchMode.ToFit);
        }
    }
}
