/*
 * Loot table view for scratch cards. It puts ordinary reward cells in a top layout and super
 * reward cells in a bottom layout, and shows a progressive gem amount and an optional item. It
 * then drives the root holder through "round", "open" and "close" states. Setup calls append
 * suffixes to a state postfix, so the state names reached depend on which setup calls ran first. A
 * close button, if present, raises CloseClicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.ScratchCards.Views {
    internal class ScratchCardsLootTableView : UiControl, IScratchCardsLootTableView {
        #region Fields

        private readonly IControlComponentHolder _rootControl;
        private readonly IControlComponentHolder _progressiveControl;
        private readonly LinearLayoutGroupNode _topLayout;
        private readonly LinearLayoutGroupNode _bottomLayout;
        private readonly IControlComponentHolder _gemsValuesControl;
        private readonly AbstractTextRendererNode _gemsAmountText;
        private readonly AbstractTextRendererNode _gemsOldAmountText;
        private readonly ContainerNode _itemPlaceholder;


        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action CloseClicked = () => { };
        /// <summary>
        /// Suffix built up by setup calls: SetUpItemsLoot then SetUpSuperLoot gives "_item_super",
        /// so Open selects "open_item_super"; the opposite order gives "_super_item", and repeated
        /// calls append again.
        /// </summary>
        private string _statePostfix;

        #endregion

        #region Construct

        public ScratchCardsLootTableView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _rootControl = rootNode.FindById<IControlComponentHolder>("loot_table_cont");
            _progressiveControl = rootNode.FindById<IControlComponentHolder>("progressive_cont");

            var gemsContainer = _rootNode.FindById<ContainerNode>("gems");
            _gemsValuesControl = gemsContainer.FindById<IControlComponentHolder>("values");
            _gemsAmountText = gemsContainer
                .FindById("amount_text_holder")
                .FindById<AbstractTextRendererNode>("tf_payout");
            _gemsOldAmountText = gemsContainer
                .FindById("amount_old_text_holder")
                .FindById<AbstractTextRendererNode>("tf_payout");

            _itemPlaceholder = _rootNode
                .FindById<ContainerNode>("item")
                .FindById<ContainerNode>("item_ph");

            // The top layout lives under "reward_layout_1" and the bottom one under
            // "reward_layout_2", each in an inner "layout_content" node.
            _topLayout = GetLayoutByIndex(1);
            _bottomLayout = GetLayoutByIndex(2);
            _statePostfix = string.Empty;

            var closeButton = rootNode.FindById<ButtonNode>("btn_close");
            // The close button may be absent; then this view never raises CloseClicked.
            if (closeButton != null) {
                closeButton.Clicked += () => CloseClicked();
            }
        }



        #endregion

        #region Api

        public void SetUpItemsLoot(IContentView itemView) {
            // Each call appends another "_item" and adds one more view to the same placeholder.
            _statePostfix += "_item";
            _itemPlaceholder.AddWithScaling(itemView);
        }

        public void SetUpProgressSymbol(int cardNumber) {
            _progressiveControl.ToState($"progressive_{cardNumber}");
        }

        public void SetUpProgressLoot(long currentValue, long oldValue) {
            _gemsAmountText.ChangeText(currentValue.ToCommaSeparatedString());

            // A positive old value selects "cross" and shows both amounts; zero or below selects
            // "normal" and leaves the old label as it was.
            if (oldValue > 0) {
                _gemsValuesControl.ToState("cross");
                _gemsOldAmountText.ChangeText(oldValue.ToCommaSeparatedString());
            }
            else {
                _gemsValuesControl.ToState("normal");
            }
        }

        public void SetUpSuperLoot(IReadOnlyList<IScratchCardsLootTableRewardContainerView> lootContainers) {
            // Only a non-empty list adds "_super"; an empty one changes nothing.
            if (lootContainers.Any()) {
                _statePostfix += "_super";
            }

            lootContainers.ForEach(AddToBottomLayout);
        }

        public void SetUpOrdinaryLoot(IReadOnlyList<IScratchCardsLootTableRewardContainerView> lootContainers) {
            lootContainers.ForEach(AddToTopLayout);
        }

        public void Static() {
            _rootControl.ToState(AppendPostfix("round"));
        }

        public void Open() {
            _rootControl.ToState(AppendPostfix("open"));
        }

        public Task CloseAsync() {
            return _rootControl.ToStateAsync(AppendPostfix("close"));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The cell's layout node is detached and re-parented into the top layout, and only then is
        /// the cell view disposed.
        /// </summary>
        private void AddToTopLayout(IScratchCardsLootTableRewardContainerView view) {
            var node = view.ExtractLayoutNode();
            _topLayout.AddLayoutElementAsChild(node);
            view.Dispose();
        }

        private void AddToBottomLayout(IScratchCardsLootTableRewardContainerView view) {
            var node = view.ExtractLayoutNode();
            _bottomLayout.AddLayoutElementAsChild(node);
            view.Dispose();
        }

        private string AppendPostfix(string basis) {
            // An empty or whitespace postfix leaves the base state name as is; e.g. "close" with
            // "_item" gives "close_item".
            return string.IsNullOrWhiteSpace(_statePostfix) ? basis : basis + _statePostfix;
        }

        private LinearLayoutGroupNode GetLayoutByIndex(int index) {
            return _rootNode
                .FindById<ContainerNode>($"reward_layout_{index}")
                .FindById<LinearLayoutGroupNode>("layout_content");
        }

        #endregion
    }
}
