using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Pvp.Common.Models;
using BB.Bingo.RoomModules.Pvp.Common.RoundSummary.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary.Views
{
    /// <summary>
    /// Shows the PvP section of a round summary. The constructor looks up the summary state holder,
    /// the two text fields, the counter node and every indexed item slot. Init fills the texts and
    /// item icons. ShowAsync then switches to the state for the item count and waits for the
    /// counter's "changeValue" event. GetIncreaseAction supplies the action that animates the
    /// counter from the old to the new ticket total.
    /// </summary>
    internal class PvpSummaryView : RoundSummaryPartialViewBase, IPvpSummaryView
    {
        private readonly IControlComponentHolder _summaryStates;
        /// <summary>
        /// Keyed by the index FindIndexed reports for each "item_" node, so Init can address slots
        /// by an item's position.
        /// </summary>
        private readonly IDictionary<int, PvpItemIconComponent> _itemComponents;
        
        private readonly AbstractTextRendererNode _counterTextNode;
        private readonly AbstractTextRendererNode _collectedTicketsTextNode;
        private readonly ControlNode _counterNode;
        
        public PvpSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_new");
            _collectedTicketsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");
            _counterNode = rootNode.FindByIdAndVerify<ControlNode>("counter");
            _itemComponents = _rootNode.FindIndexed<AbstractNode>("item_")
                .ToDictionary(p => p.Key, p => new PvpItemIconComponent(p.Value));
        }

        /// <summary>
        /// Exposes the base class's IsDisposed through the interface explicitly, so callers can
        /// check it before touching nodes.
        /// </summary>
        bool IPvpSummaryView.IsDisposed => IsDisposed;

        public AbstractAction GetIncreaseAction(int tickets, int updatedTickets, int increasingTime)
        {
            // Interpolates linearly from tickets to updatedTickets, so going from 100 to 150 shows
            // 125 halfway through increasingTime.
            return new AnimateTextLabelIntValueAction(_counterTextNode, tickets, updatedTickets, increasingTime, MathHelper.LinearIntInterpolationDelegate);
        }

        public void Init(int tickets, int collectedTickets, IReadOnlyCollection<PvpItemModel> items)
        {
            // Item i goes into slot i, so the list must not hold more items than there are slots,
            // or the dictionary indexer throws KeyNotFoundException.
            items.ForEach((r, i) => _itemComponents[i].SetupItem(r.Type, r.Amount));
            _counterTextNode.SetText(tickets.ToCommaSeparatedString());
            _collectedTicketsTextNode.SetText(collectedTickets.ToCommaSeparatedString());
        }

        public Task ShowAsync(int itemCount)
        {
            // The state name is built from the count, so 3 items selects "summary_3", and that
            // state must exist in the layout.
            _summaryStates.ToState("summary_" + itemCount);
            // The task completes when the counter node raises "changeValue", not when the state
            // switch itself finishes.
            return _counterNode.WaitUntilEventTriggeredAsync("changeValue");
        }
    }
}
