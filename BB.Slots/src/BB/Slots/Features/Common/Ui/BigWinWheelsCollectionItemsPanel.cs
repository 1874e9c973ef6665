/*
 * Panel variant that shows a collection item's placeholder in the regular state when uncovered and
 * dimmed otherwise. The green border appears only when the item is uncovered by a change rather
 * than in its initial state. Items without a node are ignored.
 */
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Common.Ui
{
    internal class BigWinWheelsCollectionItemsPanel : AbstractCollectionItemsPanel
    {
        public BigWinWheelsCollectionItemsPanel(ContainerNode panelNode, IRewardViewFactory rewardViewFactory)
            : base(panelNode, rewardViewFactory)
        {
        }

        protected override void ToggleItem(CollectionItem item, bool isUncovered, bool isInitial)
        {
            if (NodesByItems.TryGetValue(item, out var node))
            {
                var placeholderState = isUncovered ? "show_regular" : "show_dimmed";
                node.FindById<ControlNode>("placeholder_states").ToState(placeholderState);
                
                // The non-short-circuit & on two bools gives the same result as &&.
                var borderState = !isInitial & isUncovered ? "show_border" : "hide_border";
                node.FindById<ControlNode>("green_border").ToState(borderState);
            }
        }
    }
}
