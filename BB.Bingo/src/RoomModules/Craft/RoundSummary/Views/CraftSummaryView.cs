/*
 * Fills the craft section of the round summary screen. The constructor finds the text nodes for
 * the previous total, the new total and the won amount, the items animation holder, and one
 * CraftItemIconComponent for each item_{n} slot. ShowWinRewardsAsync then writes every value and
 * awaits the items animation state last, so all text is set before the state change starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Craft.RoundSummary.Views
{
    internal class CraftSummaryView : RoundSummaryPartialViewBase, ICraftSummaryView
    {
        // node of the total amount of won ticktets
        private readonly AbstractTextRendererNode _summaryValueNode;

        // node of the current total amount of ticktets
        private readonly AbstractTextRendererNode _valueTextNode;

        // node of the amount after win all items
        private readonly AbstractTextRendererNode _valueNewTextNode;

        // items state node control
        private readonly Monosyne.Scene.Components.IControlComponentHolder _itemsStates;

        // items views animations
        private readonly CraftItemIconComponent[] _items;

        public CraftSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var craftCorrectNode = rootNode.FindByIdAndVerify<AbstractNode>("item_summarized");
            _summaryValueNode = craftCorrectNode.FindByIdAndVerify<AbstractTextRendererNode>("item_value");

            _itemsStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("items_anim");
            _valueNewTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total_sum");
            _valueTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total_points");
            // Each node that matches the item_{n} pattern gets its own icon component, and the
            // length of this array caps how many rewards can be shown.
            _items = _rootNode.FindByIndexFormat<ControlNode>("item_{0}")
                .Select(n => new CraftItemIconComponent(n))
                .ToArray();
        }

        /// <summary>
        /// Rewards beyond the slot count are dropped by Take, but the state name uses the full
        /// items.Count; for example, three rewards go to "summary_3".
        /// </summary>
        public async Task ShowWinRewardsAsync(IReadOnlyCollection<CraftItemModel> items, int winPoints, int totalPoints)
        {
            // The previous total is derived from the two inputs: a win of 40 with a total of 100
            // shows 60 here and 100 in the new-total field.
            SetFormattedText(_valueTextNode, totalPoints - winPoints);
            SetFormattedText(_valueNewTextNode, totalPoints);

            // fill up all the items
            items.Take(_items.Length).ForEach((r, i) => _items[i].SetItem(r));

            // set the won amount
            SetFormattedText(_summaryValueNode, winPoints);

            // change craft item state
            await _itemsStates.ToStateAsync($"summary_{items.Count}");
        }

        /// <summary>
        /// Takes a long, so int totals widen without a cast.
        /// </summary>
        private static void SetFormattedText(AbstractTextRendererNode textNode, long value)
        {
            textNode.SetText(value.ToCommaSeparatedString());
        }
    }
}
