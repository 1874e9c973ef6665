/*
 * Backs the mini game summary popup: every close button raises one CloseClicked event, and small
 * win rows are moved into a linear layout with the total shown beside them. SetSummaryMod picks
 * the main state from which kinds of rewards were won. SetGemsAmount writes the same amount into
 * every gem text, and ChestPlaceholders exposes the nodes where chest views go. ShowAsync
 * completes when the show state has been reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary
{
    public class GemsCardsMinigameSummaryView : UiControl, IGemsCardsMinigameSummaryView
    {
        public event Action CloseClicked = () => { };
        
        private readonly IControlComponentHolder _mainStates;
        private readonly IControlComponentHolder _showStates;
        private readonly LinearLayoutGroupNode _layoutNode;
        private readonly AbstractTextRendererNode _totalAmountNode;
        private readonly IReadOnlyList<AbstractTextRendererNode> _gemsAmountNodes;

        public GemsCardsMinigameSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // Every node with id btn_close is wired, so any of them closes the summary.
            rootNode.FindAllById<AbstractButtonNode>("btn_close")
                .ForEach(button => button.Clicked += OnCloseClicked);
            
            _mainStates = rootNode.FindById<IControlComponentHolder>("summary");
            _showStates = rootNode.FindById<IControlComponentHolder>("show_states");
            _layoutNode = rootNode.FindById<LinearLayoutGroupNode>("layout_content");
            _totalAmountNode = rootNode.FindById<AbstractTextRendererNode>("tf_total_reward");
            // All gem amount texts, kept so SetGemsAmount can update them together.
            _gemsAmountNodes = rootNode.FindAllById<AbstractTextRendererNode>("tf_gems").ToList();
        }

        /// <summary>
        /// Searched again on each access rather than cached.
        /// </summary>
        public IReadOnlyList<ContainerNode> ChestPlaceholders => 
            _rootNode.FindAllById<ContainerNode>("chest_ph");

        public void SetSmallWinItems(IReadOnlyList<IGemsCardsMinigameSummaryItemView> itemsViews, long totalAmount)
        {
            foreach (var itemView in itemsViews)
            {
                // The row is detached from its current parent before being added to the layout,
                // and the item view is disposed only after that move.
                itemView.LayoutItem.RemoveFromParent();
                _layoutNode.AddLayoutElementAsChild(itemView.LayoutItem);
                itemView.Dispose();
            }

            _totalAmountNode.SetText(totalAmount.ToCommaSeparatedString());
        }

        public Task ShowAsync()
        {
            return _showStates.ToStateAsync("show");
        }

        /// <summary>
        /// Builds the state name from the flags. No wins at all gives "no_win". No small wins with
        /// gems and chest gives "only_gem_chest". Small wins with a chest gives "chest".
        /// </summary>
        public void SetSummaryMod(bool hasSmallWinItems, bool hasChestItems, bool hasGemsItems)
        {
            var states = new List<string>();
            if (!hasSmallWinItems)
            {
                if (!hasChestItems && !hasGemsItems)
                {
                    _mainStates.ToState("no_win");
                    return;
                }
                states.Add("only");
            }

            if (hasGemsItems)
            {
                states.Add("gem");
            }

            if (hasChestItems)
            {
                states.Add("chest");
            }

            // With small wins but neither gems nor chest, the list is empty and the current state
            // is left unchanged.
            if (states.Any())
            {
                _mainStates.ToState(string.Join("_", states));
            }
        }

        public void SetGemsAmount(long gemsAmount)
        {
            _gemsAmountNodes.ForEach(node => node.SetText(gemsAmount.ToCommaSeparatedString()));
        }

        private void OnCloseClicked()
        {
            CloseClicked();
        }
    }
}
