/*
 * Meta challenge reward view used in the round summary. Its constructor finds the total and
 * summary text nodes, the animation holder and the numbered item slots. ShowWinRewardsAsync writes
 * the points and fills one slot per item in order, then moves the animation holder to a state
 * chosen by the item count and waits for it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal class MetaChallengeSummaryAnimView : RoundSummaryPartialViewBase, IMetaChallengeSummaryAnimView
    {
        private readonly AbstractTextRendererNode _summaryValueNode;
        private readonly AbstractTextRendererNode _valueTextNode;
        private readonly AbstractTextRendererNode _valueNewTextNode;
        
        private readonly Monosyne.Scene.Components.IControlComponentHolder _itemsStates;
        /// <summary>
        /// Built from nodes named by the "item_{0}" pattern starting at index 1, each wrapped in an
        /// icon component.
        /// </summary>
        private readonly MetaChallengeItemIconComponent[] _items;

        public MetaChallengeSummaryAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _summaryValueNode = rootNode
                .FindById<AbstractNode>("item_summarized")
                .FindById<AbstractTextRendererNode>("item_value");
            _itemsStates = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("items_anim");
            _valueNewTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_total_sum");
            _valueTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_total_points");
            _items = rootNode
                .FindByIndexFormat<ControlNode>("item_{0}", 1)
                .Select(n => new MetaChallengeItemIconComponent(n))
                .ToArray();
        }

        public async Task ShowWinRewardsAsync(
            System.Collections.Generic.IReadOnlyCollection<MetaChallengeProgressItemModel> items, int winPoints, int totalPoints)
        {
            // The previous total is derived as total minus win. For example, total 120 and win 18
            // show 102 in the old field and 120 in the new one.
            SetFormattedText(_valueTextNode, totalPoints - winPoints);
            SetFormattedText(_valueNewTextNode, totalPoints);
            
            // Items fill slots by position, so item i goes to slot i. The caller's collection
            // order decides which slot shows which type.
            items.ForEach((item, i) => _items[i].SetItem(item));
            SetFormattedText(_summaryValueNode, winPoints);
            
            var state = GetAnimationState(items);
            await _itemsStates.ToStateAsync(state);
        }

        private static string GetAnimationState(
            System.Collections.Generic.IReadOnlyCollection<MetaChallengeProgressItemModel> items)
        {
            // Only one to three items are supported. Zero items, or more than three, throw
            // ArgumentException. A single Medium item plays the plain show state, and a single
            // item of any other type plays the transition variant.
            return items.Count switch
            {
                1 => items.First().Type == MetaChallengeItemType.Medium ? "one_item_show" : "one_item_show_w_transition",
                2 => "two_items_show",
                3 => "three_items_show",
                _ => throw new ArgumentException("Too many rewards for current assets"),
            };
        }

        /// <summary>
        /// Takes a long, so the int points passed in widen without loss before comma formatting.
        /// </summary>
        private static void SetFormattedText(AbstractTextRendererNode textNode, long value)
        {
            textNode.SetText(value.ToCommaSeparatedString());
        }
    }
}
