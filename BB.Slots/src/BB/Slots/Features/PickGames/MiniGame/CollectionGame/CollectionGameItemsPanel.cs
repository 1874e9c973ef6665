/*
 * Switches the scene states of collection item nodes in a panel: an uncovered item shows its
 * regular state and a covered one its dimmed state, and a separate call shows an item's badge.
 * Both methods do nothing for an item that has no node in NodesByItems.
 */
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Slots.Common.Ui;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame
{
    internal class CollectionGameItemsPanel: AbstractCollectionItemsPanel
    {
        public CollectionGameItemsPanel(ContainerNode panelNode, IRewardViewFactory rewardViewFactory):base(panelNode, rewardViewFactory)
        {
        }

        protected override string ItemNameFormat => "collection_{0}";

        protected override void ToggleItem(CollectionItem item, bool isUncovered, bool isInitial)
        {
            if (NodesByItems.TryGetValue(item, out var itemNode))
            {
                var state = isUncovered ? "show_regular" : "show_dimmed";
                itemNode.FindById<ControlNode>("placeholder_states").ToState(state);
            }
        }

        public void ShowNewLabel(CollectionItem item)
        {
            if (NodesByItems.TryGetValue(item, out var itemNode))
            {
                itemNode.FindById<IControlComponentHolder>("badge").ToState("show");
            }
        }
    }
}
