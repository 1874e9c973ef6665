/*
 * View behind the dice meta round-summary panel: it holds the progress bar, the old and new dice
 * count texts, the summary total and the item icons, and exposes the steps DiceMetaProgressState
 * calls. Init sets the starting bar and dice count, and ShowAsync fills the item summary.
 * ShowButtonAsync and IncreaseDiceAsync then play once for each won die. _diceCount keeps the
 * shown count between calls.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views
{
    internal class DiceMetaSummaryView : RoundSummaryPartialViewBase, IDiceMetaSummaryView
    {
        private readonly IControlComponentHolder _diceStates;
        private readonly IControlComponentHolder _buttonStates;

        private readonly AbstractTextRendererNode _diceTextOldNode;
        private readonly AbstractTextRendererNode _diceTextNewNode;
        private readonly AbstractTextRendererNode _summaryValueNode;
        private readonly DiceMetaItemIconComponent[] _items;
        private readonly IControlComponentHolder _itemsStates;

        private int _diceCount;

        public DiceMetaSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _itemsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("items_summary");
            _diceStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("push_btn");
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("push_btn_cont");
            _summaryValueNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("item_summarized");
            _diceTextOldNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dice_text_old");
            _diceTextNewNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dice_text_new");
            // One icon component per node matched by the item_{0} index pattern; ShowAsync fills
            // them in order.
            _items = _rootNode.FindByIndexFormat<AbstractNode>("item_{0}")
                .Select(n => new DiceMetaItemIconComponent(n))
                .ToArray();
            ProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("tickets_progress");
        }

        public ProgressBarNode ProgressBar { get; }

        public async Task IncreaseDiceAsync()
        {
            // Arguments are evaluated left to right, so with a count of 3 the old text gets 3 and
            // the new text 4.
            SetDiceValue(_diceCount, ++_diceCount);

            await _diceStates.ToStateAsync("play");
        }

        public Task ShowAsync(DiceMetaItemsCountModel itemsCountModel, int totalItems)
        {
            // Only nonzero counts get an icon, and the i-th such entry fills the i-th icon, so
            // there must be at least as many icon nodes as nonzero entries. The model must be
            // non-null.
            var items = itemsCountModel.Items.Where(i => i.Value != 0).ToArray();

            _summaryValueNode.SetText(totalItems.ToString());
            items.ForEach((r, i) => _items[i].SetItem(r.Key, r.Value));

            // The layout state is picked by how many icons are used; two nonzero counts, for
            // example, select summary_2.
            return _itemsStates.ToStateAsync($"summary_{items.Length}");
        }

        public Task ShowButtonAsync()
        {
            return _buttonStates.ToStateAsync("show");
        }

        public void Init(int value, int max, int diceCount)
        {
            ProgressBar.Numeric.Max = max;
            ProgressBar.Numeric.Value = value;
            // Old and new dice texts start equal, and the stored count is set to diceCount.
            SetDiceValue(diceCount, diceCount);
        }

        private void SetDiceValue(int diceOld, int diceNew)
        {
            _diceCount = diceNew;
            _diceTextOldNode.ChangeText(diceOld.ToCommaSeparatedString());
            _diceTextNewNode.ChangeText(diceNew.ToCommaSeparatedString());
        }
    }
}
