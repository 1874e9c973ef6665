/*
 * Summary popup that closes with a bool, which is true only when the share checkbox is visible and
 * checked. The constructor builds a collection table sized to collections_panel. SetRewards then
 * splits the rewards. Those from the collections event mark won items in that table. All the
 * others are grouped by reward type into one cell each, with their amounts summed, and laid out in
 * a grid inside prize_panel.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.UIControls.GridLayout;
using BB.Features.RoundResults.View.Components;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    [SlotResource(SlotPackages.Popups, "summary.object")]
    internal class BlitzyTreasureSummaryPopup : Popup<bool>, IBlitzyTreasureSummaryPopup
    {
        /// <summary>
        /// The gap between grid cells is a fraction of the first cell's width; a 200-wide cell
        /// gives a gap of 14 both horizontally and vertically.
        /// </summary>
        private const float Spacing = 0.07f;

        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;

        private readonly ContainerNode _rewardsPlaceholder;

        private readonly ICollectionsTableRoundResultViewComponent _collectionTable;

        public BlitzyTreasureSummaryPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ISlotViewsFactory slotViewsFactory, IRewardViewFactory rewardViewFactory,
            IBlitzyTreasureCollectionTableBuilder tableBuilder, ICommonSounds commonSounds) : base(rootNode, contentManager)
        {
            _slotViewsFactory = slotViewsFactory;
            _rewardViewFactory = rewardViewFactory;

            _rewardsPlaceholder = rootNode.FindById<ContainerNode>("prize_panel");

            var checkbox = rootNode.FindById<CheckBoxNode>("cb_share");
            checkbox.Clicked += commonSounds.PlayCheckBoxSound;
            var claimButton = rootNode.FindById<AbstractButtonNode>("btn_collect_ctrl");
            claimButton.Clicked += () => DoClose(checkbox.Visible && checkbox.Checked);

            var tablePanel = rootNode.FindById<ContainerNode>("collections_panel");
            // The table is built once, from the panel's size, and later SetRewards calls mark won
            // items in this same table.
            _collectionTable = tableBuilder.CreateCollectionView(tablePanel.BoundingRect.Size());
            tablePanel.AddChild(_collectionTable);
        }


        protected override CancelResult OnBackButton() => CancelResult.None;

        public void SetRewards(IReadOnlyList<RewardModel> rewards)
        {
            // Collection rewards are kept apart because they appear as marks in the table, not as
            // prize cells.
            var collectionRewards = rewards.Where(r => r.Event == RewardEvent.BlitzyTreasureCollections).ToArray();

            HighlightCollectionItems(collectionRewards);

            var rewardNodes = BuildRewardNodes(rewards, collectionRewards);

            AddRewardNodes(rewardNodes);
        }

        private void HighlightCollectionItems(RewardModel[] collectionRewards)
        {
            foreach (var collectionReward in collectionRewards)
            {
                _collectionTable.MarkWonItem(collectionReward.ItemId, collectionReward.Amount);
            }
        }

        private List<IContentView> BuildRewardNodes(IReadOnlyCollection<RewardModel> rewards,
            RewardModel[] collectionRewards)
        {
            var nodes = new List<IContentView>(rewards.Count);
            // Collection rewards are removed first, then rewards of the same type are merged; two
            // rewards of one type with amounts 500 and 300 become one cell showing 800, drawn with
            // the first reward's view.
            foreach (var grouped in rewards.Except(collectionRewards).GroupBy(r => r.Type))
            {
                var node = _slotViewsFactory.Create<IBlitzyTreasureRewardItem>();
                var prizeNode = _rewardViewFactory.Create(grouped.First());
                node.SetReward(prizeNode, grouped.Sum(r => r.Amount));
                nodes.Add(node);
            }

            return nodes;
        }

        private void AddRewardNodes(IReadOnlyList<IContentView> nodes)
        {
            if (nodes.Count > 0)
            {
                // The first cell's bounds set the grid's cell size, so all cells are treated as
                // the same size.
                var size = nodes[0].Content.BoundingRect;
                var spacing = size.Width * Spacing;
                var layout = new GridLayoutControl(_rewardsPlaceholder.BoundingRect, size,
                    new Vector2D(spacing, spacing), SegmentAlignMode.EqualRange, _rewardsPlaceholder.Game);
                var gridTemplate = new GridTemplate(nodes.Count, nodes.Count);
                layout.Fill(nodes.Select(n => n.Content), gridTemplate);
                // The placeholder takes ownership of the item controls, because only their Content
                // nodes are placed in the layout.
                foreach (var node in nodes)
                    _rewardsPlaceholder.AddOwnership(node);
                _rewardsPlaceholder.AddChild(layout);
            }
        }
    }
}
