/*
 * Drives the loot table panel that lists the Gems mini-game rewards. The setup calls set the chest
 * and gem containers to count-based "show_N" or "hide" states, and the reward text to either
 * normal or crossed-out promo values. Reward container views are moved into the top layout or the
 * super-item layout and then disposed. The chest and super-item flags feed a state suffix that
 * OpenInfo and OpenRound compute. Those calls must therefore come after setup, and CloseAsync
 * reuses the suffix from the last open. The close button raises CloseRequested.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Common.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemsCardsLootTableView : UiControl, IGemsCardsLootTableView
    {
        private const string TextId = "tf_payout";
        private readonly IControlComponentHolder _states;
        private readonly LinearLayoutGroupNode _topLayout; 
        private readonly LinearLayoutGroupNode _bottomLayout; 

        private readonly ControlNode _gemsNode;
        private readonly ControlNode _gemsValuesNode;
        private string _cardMod;
        private bool _isSuperItemAvailable;
        private bool _isChestAvailable;
        /// <summary>
        /// Searched on every access, so the result reflects the current tree and includes every
        /// container with id chest_ph.
        /// </summary>
        public IReadOnlyList<ContainerNode> ChestPlaceholders => _rootNode.FindAllById<ContainerNode>("chest_ph");

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action CloseRequested = () => { };

        public GemsCardsLootTableView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindById<AbstractButtonNode>("btn_close").Clicked += OnCloseButtonClicked;
            // The root is expected to be a state holder; with "as" any other node type gives null,
            // and later state changes would fail.
            _states = rootNode as IControlComponentHolder;
            _topLayout = GetLayoutByIndex(1);
            _bottomLayout = GetLayoutByIndex(2);

            _gemsNode = _rootNode.FindById<ControlNode>("gems");
            _gemsValuesNode = _gemsNode.FindById<ControlNode>("values");
        }

        public void SetupChests(int chestsCount)
        {
            var chestState = _rootNode.FindById<IControlComponentHolder>("chest");
            _isChestAvailable = chestsCount > 0;
            // For example, 2 chests give "show_2"; zero or fewer give "hide" and leave chests
            // unavailable for the suffix.
            chestState.ToState(_isChestAvailable ?  $"show_{chestsCount}" : "hide");
        }

        public void SetupGemsContainer(int gemsEntitiesCount)
        {
            _gemsNode.ToState(gemsEntitiesCount > 0 ? $"show_{gemsEntitiesCount}" : "hide");
        }

        public void SetupPromoGemsRewards(long currentReward, long oldReward)
        {
            _gemsValuesNode.ToState("cross");
            _gemsValuesNode
                .FindById<ContainerNode>("amount_text_holder")
                .FindById<AbstractTextRendererNode>(TextId)
                .SetText(currentReward.ToCommaSeparatedString());
            _gemsValuesNode
                .FindById<ContainerNode>("amount_old_text_holder")
                .FindById<AbstractTextRendererNode>(TextId)
                .SetText(oldReward.ToCommaSeparatedString());
       }

        public void SetupGemsRewards(long currentReward)
        {
            _gemsValuesNode.ToState("normal");
            _gemsValuesNode
                .FindById<ContainerNode>("amount_text_holder")
                .FindById<AbstractTextRendererNode>(TextId)
                .SetText(currentReward.ToCommaSeparatedString());
            
        }

        public void AddToTopLayout(IGemsCardsLootTableRewardContainerView view)
        {
            // The node is detached from its current parent with ownership released before it joins
            // the layout, and only then is the wrapper view disposed.
            view.LayoutNode.RemoveFromParent(ComponentRemoveMode.ReleaseOwnership);
            _topLayout.AddLayoutElementAsChild(view.LayoutNode);
            view.Dispose();
        }

        public void AddToSuperItemsLayout(IGemsCardsLootTableRewardContainerView view)
        {
            // This flag, read by GetCardMod, switches the open, round and close states to their
            // "_super" variants.
            _isSuperItemAvailable = true;
            view.LayoutNode.RemoveFromParent(ComponentRemoveMode.ReleaseOwnership);
            _bottomLayout.AddLayoutElementAsChild(view.LayoutNode);
            view.Dispose();
        }

        public void OpenInfo()
        {
            // The suffix is cached so CloseAsync matches it; with both chests and super items
            // present, the state becomes "open_chest_super".
            _cardMod = GetCardMod();
            _states.ToState("open" + _cardMod);
        }

        public void OpenRound()
        {
            _cardMod = GetCardMod();
            _states.ToState("round" + _cardMod);
        }

        public Task CloseAsync()
        {
            // If no open call ran, _cardMod is null and interpolation yields plain "close".
            return _states.ToStateAsync($"close{_cardMod}");
        }

        private void OnCloseButtonClicked()
        {
            CloseRequested();
        }

        /// <summary>
        /// Index 1 is the top layout and index 2 is the super-item layout.
        /// </summary>
        private LinearLayoutGroupNode GetLayoutByIndex(int index)
        {
            return _rootNode
                .FindById<ContainerNode>($"reward_layout_{index}")
                .FindById<LinearLayoutGroupNode>("layout_content");
        }

        /// <summary>
        /// The order is fixed, chest before super, so the result is one of "", "_chest", "_super"
        /// or "_chest_super".
        /// </summary>
        private string GetCardMod()
        {
            var sb = new StringBuilder();
            if (_isChestAvailable)
                sb.Append("_chest");
            if (_isSuperItemAvailable)
                sb.Append("_super");

            return sb.ToString();
        }
    }
}
