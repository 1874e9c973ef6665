/*
 * View for the scratch-card round summary. The constructor finds the summary state holder and
 * three total text nodes, and wraps each indexed "item_" node in an item component. Init fills the
 * item slots by position and writes the won, new and old totals. ShowAsync then plays the summary
 * state chosen by the item count, so Init must run before ShowAsync, as the state's flow does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal class ScratchCardsSummaryAnimView : RoundSummaryPartialViewBase, IScratchCardsSummaryAnimView
    {
        private readonly IControlComponentHolder _summaryStates;
        private readonly AbstractTextRendererNode _totalPointsOldTextNode;
        private readonly AbstractTextRendererNode _totalPointsTextNode;
        private readonly AbstractTextRendererNode _totalWonPointsTextNode;
        private readonly IDictionary<int, ScratchCardsDaubItemComponent> _itemComponents;

        public ScratchCardsSummaryAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _totalWonPointsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");
            _totalPointsOldTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_old");
            _totalPointsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_new");
            
            // Keys are the indices FindIndexed returns for nodes with this prefix. Init looks up
            // slots by array position, so the layout must have a slot for every index below the
            // item count; otherwise the dictionary lookup throws KeyNotFoundException.
            _itemComponents = _rootNode.FindIndexed<AbstractNode>("item_").ToDictionary(p => p.Key, p => new ScratchCardsDaubItemComponent(p.Value));
        }

        public void Init(int totalWonPoints, int newTotalPoints, int oldTotalPoints, ScratchCardsItemsModel[] items)
        {
            // The item at position i goes to the slot keyed i.
            items.ForEach((r, i) => _itemComponents[i].SetupItem(r));

            _totalWonPointsTextNode.SetText(totalWonPoints.ToCommaSeparatedString());
            _totalPointsTextNode.SetText(newTotalPoints.ToCommaSeparatedString());
            _totalPointsOldTextNode.SetText(oldTotalPoints.ToCommaSeparatedString());
        }
        
        public Task ShowAsync(int itemCount)
        {
            // The state name carries the item count, so three items play "summary_3".
            return _summaryStates.ToStateAsync($"summary_{itemCount}");
        }
    }
}
