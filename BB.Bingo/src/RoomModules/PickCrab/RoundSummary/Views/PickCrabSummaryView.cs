/*
 * Round-summary view for PickCrab. It shows three symbol counts and one slot per won item type,
 * then plays the summary state that matches the number of items.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary.Views
{
    internal class PickCrabSummaryView : RoundSummaryPartialViewBase, IPickCrabSummaryView
    {
        private readonly IControlComponentHolder _summaryStates;
        private readonly AbstractTextRendererNode _oldSymbolsTextNode;
        private readonly AbstractTextRendererNode _totalSymbolsTextNode;
        private readonly AbstractTextRendererNode _wonSymbolsTextNode;
        private readonly PickCrabItemComponent[] _itemComponents;

        public PickCrabSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _oldSymbolsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_old");
            // The text node with id "tf_total" is assigned to the won-symbols field, and the node
            // with id "tf_new" to the total-symbols field.
            _wonSymbolsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");
            _totalSymbolsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_new");
            // One item component is built for each node found under the indexed id pattern
            // "item_{0}"; the number of such nodes limits how many items can be shown.
            _itemComponents = _rootNode.FindByIndexFormat<ContainerNode>("item_{0}").SelectArray(n => new PickCrabItemComponent(n));
        }
        
        public Task ShowWinRewardsAsync(System.Collections.Generic.IReadOnlyCollection<PickCrabItemsModel> items, int wonSymbols, int totalSymbols)
        {
            // The old count is derived as total minus won; with total 120 and won 20, the node
            // shows 100.
            SetFormattedText(_oldSymbolsTextNode, totalSymbols - wonSymbols);
            SetFormattedText(_wonSymbolsTextNode, wonSymbols);
            SetFormattedText(_totalSymbolsTextNode, totalSymbols);

            // Items beyond the number of slots are not shown; the rest fill the slots in the
            // collection's order.
            items.Take(_itemComponents.Length).ForEach((item, i) =>
            {
                _itemComponents[i].SetItem(item);
            });

            // The state name uses the full item count, not the number of slots filled, so three
            // items play "summary_3". The returned task completes when that state transition does.
            return _summaryStates.ToStateAsync($"summary_{items.Count}");
        }

        private static void SetFormattedText(AbstractTextRendererNode textNode, int value)
        {
            textNode.SetText(value.ToCommaSeparatedString());
        }
    }
}
