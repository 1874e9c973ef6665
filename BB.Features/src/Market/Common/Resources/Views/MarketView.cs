/*
 * Hosts the market screen. It finds the numbered shelf layout nodes, receives the config and the
 * offer views, and reparents each offer's layout item onto the shelf with the same index. It
 * switches the title and discount badge states for promotions. As an ICountdownView, it writes the
 * timer text and resets the badge when the countdown ends, then raises DiscountTimerEnd. On
 * dispose it disposes the offer layout items it placed, then runs base disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Market.Common.Resources.Views.Components;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Market.Common.Resources.Views
{
    internal class MarketView : UiControl, IMarketView, ICountdownView
    {
        private readonly LinearLayoutGroupNode[] _shelfNodes;
        private readonly ControlNode _instantPurchaseStates;
        private readonly IControlComponentHolder _timedDiscountBadgeStates;
        private readonly IControlComponentHolder _titleStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly AbstractTextRendererNode _discountText;

        public MarketView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Shelves are found by filling an index into product_layout_{0}. ShelfCount is the
            // number found, and it bounds how many shelves ArrangeOffersOnShelves can fill.
            _shelfNodes = rootNode.FindByIndexFormat<LinearLayoutGroupNode>("product_layout_{0}").ToArray();
            _instantPurchaseStates = rootNode.FindByIdAndVerify<ControlNode>("instant_purchase");
            _timedDiscountBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timed_discount_badge");
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("market_title");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _discountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_discount");

            InstantRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");

            // The view exposes the instant purchase control's frame pulse as its own.
            FramePulse = _instantPurchaseStates.FramePulse;
            BalanceComponent = new MarketBalanceComponent(rootNode.FindByIdAndVerify<AbstractNode>("market_currency"));
            TimerComponent = new TimerCountdownComponent(rootNode);

            // The timer component is registered as owned by this view.
            AddOwnership(TimerComponent);
        }

        public event Action DiscountTimerEnd = () => { };
        public MarketConfig Config { get; private set; }
        /// <summary>
        /// Reads Config, so SetupConfig must run first; until then Config is null.
        /// </summary>
        public int ShelfSize => Config.ShelfSize;
        public int ShelfCount => _shelfNodes.Length;
        public IMarketBalanceComponent BalanceComponent { get; }
        public IReadOnlyList<IMarketOfferView[]> OfferViews { get; private set; }
        public IRewardsComponent InstantRewardsComponent { get; }
        public ITimerCountdownComponent TimerComponent { get; }
        public IFramePulse FramePulse { get; }

        public void SetupConfig(MarketConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Shelf list entry i goes to shelf node i, so the list must not have more entries than
        /// ShelfCount. The list is kept so RemoveOffers can dispose the items later.
        /// </summary>
        public void ArrangeOffersOnShelves(IReadOnlyList<IMarketOfferView[]> offerViews)
        {
            OfferViews = offerViews;

            OfferViews.ForEach(
                (shelf, index) => shelf.ForEach(
                    view => AddOffer(_shelfNodes[index], view)));
        }

        public AbstractIntervalAction GetInstantPurchaseAction()
        {
            return _instantPurchaseStates.ChangeStateAndWait("show");
        }

        /// <summary>
        /// Discount only switches the title and leaves the badge for OnStarted to show when the
        /// countdown starts. Any other type shows the take_or_leave title and the percent badge
        /// without a timer. The percent text is set in both cases with plain ToString, so 20
        /// becomes 20.
        /// </summary>
        public void SetMarketTitle(MarketPromotionType type, long discountPercent)
        {
            switch (type)
            {
                case MarketPromotionType.Discount:
                    _titleStates.ToState("discount");
                    break;
                default:
                    _titleStates.ToState("take_or_leave");
                    ShowDiscountBadgeWithoutTimer();
                    break;
            }

            _discountText.SetText(discountPercent.ToString());
        }

        public void ResetMarketTitle()
        {
            _titleStates.ToState("default");
            ResetDiscountBadge();
        }

        public void OnStarted()
        {
            ShowDiscountBadge();
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            var timerText = TimeFormatter.ToMajorAndMinorDescriptionString(
                timeSpan,
                new TimeFormatter.Settings("{0:00}", " ", true));
            
            _timerText.SetText(timerText);
        }

        public void OnEnded()
        {
            // The badge is reset before the event is raised, so handlers already see the default
            // badge.
            ResetDiscountBadge();
            DiscountTimerEnd.Invoke();
        }

        protected override void OnDispose()
        {
            RemoveOffers();

            base.OnDispose();
        }

        private void ResetDiscountBadge()
        {
            _timedDiscountBadgeStates.ToState("default");
        }

        private void ShowDiscountBadgeWithoutTimer()
        {
            _timedDiscountBadgeStates.ToState("show_percent");
        }

        private void ShowDiscountBadge()
        {
            _timedDiscountBadgeStates.ToState("show");
        }

        private static void AddOffer(AbstractLayoutGroupNode shelfNode, IMarketOfferView offerView)
        {
            // Detaching from the current parent first lets an item that already sits on a shelf be
            // moved rather than added again.
            offerView.LayoutItem.RemoveFromParent();
            shelfNode.AddLayoutElementAsChild(offerView.LayoutItem);
        }

        private void RemoveOffers()
        {
            // The null check makes this do nothing when no offers were arranged. Clearing the list
            // makes a second call do nothing as well.
            OfferViews?.ForEach(s => s.ForEach(v => v.LayoutItem.RemoveFromParent(Monosyne.Components.ComponentRemoveMode.Dispose)));
            OfferViews = null;
        }
    }
}
