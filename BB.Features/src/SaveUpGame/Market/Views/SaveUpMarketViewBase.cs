/*
 * Base classes for the market screen and its offer tiles. The market view finds its numbered shelf
 * layouts, the instant-purchase state node, the rewards component and the balance component when
 * it is built. SetupConfig must run before SetupOffers, which reads ShelfSize to place tiles on
 * shelves in list order. UpdateOffers disposes the current tiles and lays out a new list. Each
 * offer view reports clicks with the offer number given through Setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.SaveUpGame.Market.Models;
using BB.Features.SaveUpGame.Market.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.SaveUpGame.Market.Views
{
    internal abstract class SaveUpMarketViewBase : UiControl, ISaveUpMarketView
    {
        private readonly LinearLayoutGroupNode[] _shelfNodes;
        private readonly ControlNode _instantPurchaseStates;

        /// <summary>
        /// Null until SetupConfig runs. SetupOffers dereferences it, so calling SetupOffers first
        /// throws NullReferenceException.
        /// </summary>
        private SaveUpMarketConfig _config;

        protected SaveUpMarketViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Shelves are collected by index from the product_layout_{0} ids. Their count limits
            // how many offers SetupOffers can place.
            _shelfNodes =  rootNode.FindByIndexFormat<LinearLayoutGroupNode>("product_layout_{0}").ToArray();
            _instantPurchaseStates = rootNode.FindByIdAndVerify<ControlNode>("instant_purchase");
            
            InstantRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            FramePulse = _instantPurchaseStates.FramePulse;
            
            BalanceComponent = new SaveUpMarketBalanceComponent(rootNode);
        }

        public ISaveUpMarketBalanceComponent BalanceComponent { get; }

        /// <summary>
        /// Holds the whole list passed to SetupOffers, including views that did not fit on any
        /// shelf.
        /// </summary>
        public IReadOnlyList<ISaveUpMarketOfferView> OfferViews { get; private set; }

        public BB.Features.Views.Components.IRewardsComponent InstantRewardsComponent { get; }

        public IFramePulse FramePulse { get; }

        public void SetupConfig(SaveUpMarketConfig config)
        {
            _config = config;
        }

        public void SetupOffers(IReadOnlyList<ISaveUpMarketOfferView> offerViews)
        {
            OfferViews = offerViews;
            
            // Running total of the tile sizes already placed; dividing it by ShelfSize gives the
            // shelf. For example, with ShelfSize 4 and tiles 2, 2, 4, 1, the totals 0, 2, 4, 8 put
            // them on shelves 0, 0, 1, 2.
            var leftSpace = 0;
            foreach (var offerView in OfferViews)
            {
                var shelfIndex = leftSpace / _config.ShelfSize;
                // Once the total reaches past the last shelf the loop stops, and the remaining
                // views are neither owned nor attached.
                if (shelfIndex >= _shelfNodes.Length)
                {
                    break;
                }
                
                // Content takes ownership of the view before its layout item is reparented.
                Content.AddOwnership(offerView);
                // The layout item is detached from its current parent before it is added as a
                // child of the shelf layout.
                offerView.LayoutItem.RemoveFromParent();
                _shelfNodes[shelfIndex].AddLayoutElementAsChild(offerView.LayoutItem);
                leftSpace += offerView.TileSize;
            }
        }

        public void UpdateOffers(IReadOnlyList<ISaveUpMarketOfferView> offerViews)
        {
            // Every previous view is removed in Dispose mode, including views that were never
            // placed, before the new list is laid out.
            OfferViews.ForEach(v => v.RemoveFromParent(ComponentRemoveMode.Dispose));
            SetupOffers(offerViews);
        }

        public AbstractIntervalAction GetInstantPurchaseAction()
        {
            // Returns an interval action that switches instant_purchase to its show state and
            // waits; nothing changes until the action runs.
            return _instantPurchaseStates.ChangeStateAndWait("show");
        }
    }

    internal abstract class SaveUpMarketOfferViewBase : UiControl, ISaveUpMarketOfferView
    {
        /// <summary>
        /// Starts with a no-op handler, so it can be raised without a null check.
        /// </summary>
        public event Action<int> OfferClicked = _ => { };

        /// <summary>
        /// Zero until Setup runs, so a click before then reports offer number 0.
        /// </summary>
        private int _offerNumber;

        protected SaveUpMarketOfferViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            LayoutItem = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("btn_product_cont");
            OfferRewards = new BB.Features.Views.Components.RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_cont"));
            Price = new BB.Features.Views.Components.RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("value_cont"));

            var sButtonNode = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_product");
            // The lambda reads _offerNumber when the click happens, so a later Setup changes the
            // number reported.
            sButtonNode.Clicked += () => { OfferClicked(_offerNumber); };
        }

        /// <summary>
        /// Call this before the view goes to SetupOffers. TileSize is read there, and left at 0 it
        /// adds no shelf space.
        /// </summary>
        public void Setup(int tileSize, int offerNumber)
        {
            TileSize = tileSize;
            _offerNumber = offerNumber;
        }

        public int TileSize { get; private set; }

        public LinearLayoutGroupNode LayoutItem { get; }

        public BB.Features.Views.Components.IRewardsComponent OfferRewards { get; }

        public BB.Features.Views.Components.IRewardsComponent Price { get; }
    }
}
