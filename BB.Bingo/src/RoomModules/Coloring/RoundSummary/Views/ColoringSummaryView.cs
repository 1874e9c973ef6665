/*
 * Wraps the round-summary scene nodes for coloring, looking up all of them by id once in the
 * constructor. Init fills the item slots, the progress bar and both counters before the view is
 * shown. The Get…Action methods return actions, mostly state changes that wait to finish, which
 * the animator combines and runs. ShowAsync switches the summary into the state that matches the
 * item count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using ContentSystem;
using Monosyne.Content;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Views
{
    internal class ColoringSummaryView : RoundSummaryPartialViewBase, IColoringSummaryView
    {
        private readonly IControlComponentHolder _summaryStates;
        private readonly IControlComponentHolder _counterStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _flyingCounterStates;
        private readonly AbstractTextRendererNode _itemsTotalPointsTextNode;
        private readonly AbstractTextRendererNode _flyingCounterTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly IDictionary<int, ColoringSummaryItemComponent> _itemComponents;

        public ColoringSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _summaryStates = rootNode.FindById<IControlComponentHolder>("summary");
            _counterStates = rootNode.FindById<IControlComponentHolder>("counter");
            _progressStates = rootNode.FindById<IControlComponentHolder>("progress_fill");
            _flyingCounterStates = rootNode.FindById<IControlComponentHolder>("item_count");

            _itemsTotalPointsTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_total");
            _flyingCounterTextNode = rootNode.FindById<AbstractTextRendererNode>("item_tf_count");
            _progressBar = rootNode.FindById<ProgressBarNode>("progress");

            CounterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_new");
            ItemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_ph");

            // Slots are keyed by the index that FindIndexed yields for each "item_" node. Init
            // looks them up by array position, so items passed to Init must not outnumber the
            // indexed slots, or the dictionary indexer throws.
            _itemComponents = _rootNode.FindIndexed<AbstractNode>("item_").ToDictionary(p => p.Key, p => new ColoringSummaryItemComponent(p.Value));
        }

        /// <summary>
        /// The cast truncates any fractional maximum.
        /// </summary>
        public int ProgressMaxValue => (int)_progressBar.Numeric.Max;
        public AbstractTextRendererNode CounterTextNode { get; }
        public ContainerNode ItemPlaceholder { get; }

        public AbstractAction GetIncreaseAction(int value, int increasingTime)
        {
            // Animates the bar from its current value to the target over the given time, with
            // linear interpolation.
            return new AnimateProgressBarValueAction(_progressBar, value, increasingTime, MathHelper.LinearFloatInterpolationDelegate);
        }

        public AbstractAction GetAnimCounterAction()
        {
            return _counterStates.ChangeStateAndWait("play");
        }

        public AbstractAction GetFlyingCounterAction(int value)
        {
            // The text is set when the action is built, not when it runs. The animator builds
            // every action up front, so the number is in place before the state change plays.
            _flyingCounterTextNode.SetText(value.ToString());
            return _flyingCounterStates.ChangeStateAndWait("show");
        }

        public AbstractAction GetAnimProgressAction()
        {
            return _progressStates.ChangeStateAndWait("anim");
        }

        public void SetProgress(int value)
        {
            _progressBar.Numeric.Value = value;
        }

        public void Init(int totalItems, int progress, int balance, ColoringItemModel[] items)
        {
            // Each item model goes into the slot whose key equals its position in the array.
            items.ForEach((r, i) => _itemComponents[i].SetupItem(r));
            SetProgress(progress);
            CounterTextNode.SetText(balance.ToCommaSeparatedString());
            _itemsTotalPointsTextNode.SetText(totalItems.ToCommaSeparatedString());
        }

        public Task ShowAsync(int itemCount)
        {
            // The state name is built from the count, e.g. 3 gives "summary_3", so the scene needs
            // a state for every count used.
            return _summaryStates.ToStateAsync(string.Format("summary_{0}", itemCount));
        }
    }
}
