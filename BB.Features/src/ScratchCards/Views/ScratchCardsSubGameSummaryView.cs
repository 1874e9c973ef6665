/*
 * Popup that shows the result of a scratch card round. SetRewards picks a layout state based on
 * which reward lists are empty, then moves each item view's layout node into the matching layout
 * group and disposes the item view. Collect plays the credits fly animation for the additional
 * layout only, then closes the popup with no result. The close button goes through the popup base,
 * and the back button is ignored.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.Controllers;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameSummaryView : Popup<Unit>, IScratchCardsSubGameSummaryView
    {
        private readonly IControlComponentHolder _mainStates;
        private readonly LinearLayoutGroupNode _rewardsLayoutNode;
        private readonly AbstractLayoutGroupNode _additionalRewardsLayoutNode;
        private readonly AbstractLayoutGroupNode _onlyAdditionalRewardsLayoutNode;
        private readonly AbstractTextRendererNode _totalAmountNode;
        private readonly IControlComponentHolder _creditsAnimation;

        /// <summary>
        /// Set by SetViewType and read later to choose the additional-items layout and to decide
        /// whether Collect animates credits.
        /// </summary>
        private ScratchCardsSummaryType _summaryType;

        public ScratchCardsSubGameSummaryView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _mainStates = rootNode.FindById<IControlComponentHolder>("summary_cont");
            _creditsAnimation = rootNode.FindById<IControlComponentHolder>("credit");
            _rewardsLayoutNode = rootNode.FindById<LinearLayoutGroupNode>("reward_layout");
            _additionalRewardsLayoutNode = rootNode.FindById<AbstractLayoutGroupNode>("additional_reward_layout");
            _onlyAdditionalRewardsLayoutNode = rootNode.FindById<AbstractLayoutGroupNode>("only_additional_reward_layout");
            _totalAmountNode = rootNode.FindById<AbstractTextRendererNode>("tf_total_reward");
            rootNode.FindById<ButtonNode>("btn_collect").Clicked += OnCollectClicked;
            HandleCloseButton(rootNode.FindById<ButtonNode>("btn_close"));
            IgnoreBackButton();
        }

        public void SetRewards(
            IReadOnlyList<IScratchCardsSubGameSummaryItemView> items,
            string totalAmount,
            IReadOnlyList<IScratchCardsSubGameSummaryAdditionalItemView> additionalItems
        )
        {
            ScratchCardsSummaryType newType;

            // Winning lines take precedence: any line items give Additional even when additional
            // items also exist, additional items alone give OnlyAdditional, and two empty lists
            // give NoWin.
            if (items.Count > 0)
            {
                newType = ScratchCardsSummaryType.Additional;
            }
            else if (additionalItems.Count > 0)
            {
                newType = ScratchCardsSummaryType.OnlyAdditional;
            }
            else
            {
                newType = ScratchCardsSummaryType.NoWin;
            }

            // The type must be stored before SetAdditionalItems runs, because that method reads it
            // to pick a layout.
            SetViewType(newType);

            SetSmallWinItems(items, totalAmount);
            SetAdditionalItems(additionalItems);
        }

        public void SetViewType(ScratchCardsSummaryType type)
        {
            _summaryType = type;

            // Transitions are started without awaiting, so the content is filled in while the
            // transition plays; default covers any other type passed in directly.
            switch (type)
            {
                case ScratchCardsSummaryType.Additional:
                    _mainStates.ToStateAsync("additional");
                    break;

                case ScratchCardsSummaryType.OnlyAdditional:
                    _mainStates.ToStateAsync("only_additional");
                    break;

                case ScratchCardsSummaryType.NoWin:
                    _mainStates.ToStateAsync("no_win");
                    break;

                default:
                    _mainStates.ToStateAsync("default");
                    break;
            }
        }

        private async void OnCollectClicked()
        {
            // The popup closes only after the fly animation finishes, when there is one.
            await ShowCreditsAnimationAsync();
            DoClose(Unit.Nothing);
        }

        private async Task ShowCreditsAnimationAsync()
        {
            if (_summaryType == ScratchCardsSummaryType.Additional)
            {
                await _creditsAnimation.ToStateAsync("fly");
            }
        }

        private void SetAdditionalItems(IReadOnlyList<IScratchCardsSubGameSummaryAdditionalItemView> items)
        {
            // With no winning lines the items go to the only-additional layout; otherwise they go
            // under the winning lines in the additional layout.
            AbstractLayoutGroupNode itemsPlaceholder = _summaryType == ScratchCardsSummaryType.OnlyAdditional
                ? _onlyAdditionalRewardsLayoutNode
                : _additionalRewardsLayoutNode;

            foreach (IScratchCardsSubGameSummaryAdditionalItemView item in items)
            {
                // The layout node is detached from the item's own tree and re-parented into the
                // popup before the item view is disposed.
                item.LayoutItem.RemoveFromParent();
                itemsPlaceholder.AddLayoutElementAsChild(item.LayoutItem);

                item.Dispose();
            }
        }

        private void SetSmallWinItems(IReadOnlyList<IScratchCardsSubGameSummaryItemView> itemsViews, string totalAmount)
        {
            foreach (IScratchCardsSubGameSummaryItemView item in itemsViews)
            {
                item.LayoutItem.RemoveFromParent();
                _rewardsLayoutNode.AddLayoutElementAsChild(item.LayoutItem);

                item.Dispose();
            }

            // The total amount text is written whatever the summary type.
            _totalAmountNode.SetText(totalAmount);
        }
    }
}
