using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Views
{
    /// <summary>
    /// Blast summary panel: the won item rows, the bar and the extra pick balance. Its nodes are
    /// looked up once in the constructor.
    /// </summary>
    internal class BlastSummaryAnimView : RoundSummaryPartialViewBase, IBlastSummaryAnimView
    {
        private readonly IControlComponentHolder _summaryStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _balanceStates;
        private readonly AbstractTextRendererNode _totalTextNode;
        private readonly AbstractTextRendererNode _collectedTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _itemPlaceholder;
        private readonly IDictionary<int, AbstractNode> _itemNodes;

        public BlastSummaryAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_fill");
            _balanceStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("balance");
            _totalTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");
            _collectedTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_collected");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_ph");
            BalanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");
            // Each "item_N" node is the row of the N-th item model given to Init.
            _itemNodes = _rootNode.FindIndexed<AbstractNode>("item_").ToDictionary(p => p.Key, p => p.Value);
        }

        public int ProgressMaxValue => (int)_progressBar.Numeric.Max;
        public AbstractTextRendererNode BalanceTextNode { get; }

        /// <summary>
        /// With animation the bar moves over increasingTime while its "anim" state plays; without
        /// it the bar takes the value at once.
        /// </summary>
        public AbstractAction GetIncreaseAction(int value, int increasingTime, bool withAnimation, int? startValue = null)
        {
            if (!withAnimation)
            {
                return new FuncAction(() => _progressBar.Numeric.Value = value, true);
            }

            return new Parallel(
                _progressStates.ChangeStateAndWait("anim"),
                new AnimateProgressBarValueAction(_progressBar, value, increasingTime, MathHelper.LinearFloatInterpolationDelegate, startValue: startValue));
        }

        public AbstractAction GetIndicateBalanceAction(int collectedItems)
        {
            _collectedTextNode.SetText("+" + collectedItems.ToCommaSeparatedString());
            return _balanceStates.ChangeStateAndWait("indicate");
        }

        public void Init(int totalItems, int progress, BlastItemsModel[] items, int currentBalance)
        {
            // Each row shows its amount and a state named after the item type, e.g. "item_2" for Big.
            items.ForEach((item, i) =>
            {
                _itemNodes[i].FindByIdAndVerify<AbstractTextRendererNode>("tf_value").SetText(item.Amount.ToCommaSeparatedString());
                _itemNodes[i].FindByIdAndVerify<IControlComponentHolder>("item_states").ToState($"item_{(int)item.Type:D}");
            });
            _progressBar.Numeric.Value = progress;
            _totalTextNode.SetText(totalItems.ToCommaSeparatedString());
            BalanceTextNode.SetText(currentBalance.ToCommaSeparatedString());
        }

        public Task ShowAsync(int itemCount) => _summaryStates.ToStateAsync($"summary_{itemCount}");

        public void SetItemViews(IBlastSummaryItemView[] itemView)
        {
            itemView.ForEach(v => _itemPlaceholder.AddChild(v));
        }

        /// <summary>
        /// The flown items are taken off the panel and disposed.
        /// </summary>
        public void ClearItemViews(IBlastSummaryItemView[] itemView)
        {
            itemView.ForEach(v =>
            {
                _itemPlaceholder.RemoveChild(v);
                v.Dispose();
            });
        }
    }
}
