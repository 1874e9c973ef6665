/*
 * Shows the hidden-objects round summary. The constructor binds state holders, text nodes and one
 * item component per indexed "item_" node. Init fills the items, the total and the old balance,
 * and ShowAsync picks a layout by item count. GetIncreaseBalanceAction builds the animation that
 * counts the balance up, and ShowLevelAvailabilityAsync sets the closing flow state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.HiddenObjects.RoundSummary.Views
{
    internal class HiddenObjectsSummaryView : RoundSummaryPartialViewBase, IHiddenObjectsSummaryView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _summaryStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _flowStates;
        private readonly AbstractTextRendererNode _totalWonSymbolsTextNode;
        private readonly AbstractTextRendererNode _balanceTextNode;

        /// <summary>
        /// Keyed by the index that FindIndexed reports for each "item_" node. Init looks components
        /// up by the position index of each item.
        /// </summary>
        private readonly IDictionary<int, HiddenObjectsSummaryDaubItemComponent> _itemComponents;

        public HiddenObjectsSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _summaryStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("summary");
            _flowStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("flow_states");
            _totalWonSymbolsTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");
            _balanceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");
            _itemComponents = _rootNode.FindIndexed<AbstractNode>("item_")
                .ToDictionary(p => p.Key, p => new HiddenObjectsSummaryDaubItemComponent(p.Value));
        }

        public void Init(int oldSymbolBalance, int totalWinSymbols, HiddenObjectsItemModel[] items)
        {
            // Take drops any items beyond the number of item components. Each remaining item goes
            // to the component keyed by the index passed by ForEach.
            BB.Utils.EnumerableExtensions.ForEach(items.Take(_itemComponents.Count), (r, i) => _itemComponents[i].SetupItem(r));
            _totalWonSymbolsTextNode.SetText(totalWinSymbols.ToCommaSeparatedString());
            // The old balance is shown first, and GetIncreaseBalanceAction later counts it up to
            // the new value.
            _balanceTextNode.SetText(oldSymbolBalance.ToCommaSeparatedString());
        }

        public Task ShowAsync(int itemCount)
        {
            // An item count of 2 selects state "summary_2", so the scene needs a layout for each
            // count used.
            return _summaryStates.ToStateAsync($"summary_{itemCount}");
        }

        public AbstractAction GetIncreaseBalanceAction(int oldSymbolBalance, int newSymbolBalance)
        {
            // ChangeStateAndWait yields an interval action whose duration also sets the length of
            // the counter animation. Running both in Parallel makes the "increase" state and the
            // count-up end together.
            AbstractIntervalAction delayAction = _flowStates.ChangeStateAndWait("increase");

            return new Parallel(
                delayAction,
                new AnimateTextLabelIntValueAction(
                    _balanceTextNode,
                    oldSymbolBalance, 
                    newSymbolBalance,
                    delayAction.DurationInMilliseconds,
                    MathHelper.LinearIntInterpolationDelegate,
                    null,
                    "#,0"));
        }

        public Task ShowLevelAvailabilityAsync(bool isAvailable)
        {
            string state = isAvailable ? "level_available" : "level_not_available";
            return _flowStates.ToStateAsync(state);
        }
    }
}
