/*
 * Drives one market offer tile. The constructor binds the tile's scene nodes once. Setup then
 * copies the offer's number and tile size and puts the lock, ribbon and limited-counter widgets
 * into states that match the offer's behaviors. TurnLockAsync later animates a lock change from
 * the previous locking behavior to the current one. UpdateLimitCounter and the two discount
 * methods each refresh a single widget. Every product button reports clicks through OfferClicked
 * with the current OfferNumber, so Setup must run first for clicks to carry the offer's number.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Resources.Views.Components;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Market.Common.Resources.Views
{
    internal class MarketOfferView : UiControl, IMarketOfferView
    {
        /// <summary>
        /// State holders for the lock, ribbon and limited counter; each is found with a verifying
        /// lookup in the constructor.
        /// </summary>
        private readonly IControlComponentHolder _lockStates;
        private readonly IControlComponentHolder _ribbonStates;
        private readonly IControlComponentHolder _limitedCounterStates;
        private readonly AbstractTextRendererNode _limitedCounterTextNode;
        private readonly ControlNode _priceStates;
        private readonly TextRendererNode _mainPrice;
        private readonly TextRendererNode _oldPrice;

        public MarketOfferView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            _lockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("offer_status");
            _ribbonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ribbon");
            _limitedCounterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("offer_left_counter");
            _limitedCounterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_offer_left");

            PrePurchaseTooltipTarget = rootNode.FindByIdAndVerify<ContainerNode>("pre_purchase_offer_tooltip_target");

            // Every node with id btn_product is wired, not only the first. The lambda reads
            // OfferNumber at click time, so it reports the value from the latest Setup, or 0
            // before any Setup.
            rootNode
                .FindAllById<AbstractButtonNode>("btn_product")
                .ForEach(b => b.Clicked += () => OfferClicked.Invoke(OfferNumber));

            LayoutItem = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("btn_product_cont");
            RewardsDropdown = new MarketOffersDropdownComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("offers_cont"));

            // The tooltip's state holder is fetched with FindById rather than the verifying lookup
            // used for its container.
            NotEnoughBalanceTooltip = new TooltipComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("no_balance_tooltip"),
                rootNode.FindById<IControlComponentHolder>("no_balance_tooltip"));

            PriceComponent = rootNode.FindAndWrapWithRewardsComponent("value_cont");
            // The price text nodes are searched inside value_ctrl, so both price fields must sit
            // under that control.
            _priceStates = _rootNode.FindByIdAndVerify<ControlNode>("value_ctrl");
            _mainPrice = _priceStates.FindByIdAndVerify<TextRendererNode>("reward_text_tf_0");
            _oldPrice = _priceStates.FindByIdAndVerify<TextRendererNode>("reward_text_tf_0_old");
        }

        public ContainerNode PrePurchaseTooltipTarget { get; }
        public int OfferNumber { get; private set; }
        public int TileSize { get; private set; }
        public LinearLayoutGroupNode LayoutItem { get; }
        public IRewardsComponent PriceComponent { get; }
        public ITooltipComponent NotEnoughBalanceTooltip { get; }
        public IMarketOffersDropdownComponent RewardsDropdown { get; }

        /// <summary>
        /// Starts with an empty handler so the Invoke in the click handler works with no
        /// subscribers.
        /// </summary>
        public event Action<int> OfferClicked = a => { };

        public void Setup(MarketOfferModel offer)
        {
            TileSize = offer.TileSize;
            OfferNumber = offer.OfferNumber;

            SetupBehaviors(offer);
        }

        /// <summary>
        /// Picks the lock animation from the previous locking behavior and the offer's current
        /// state. By default it transitions into the static state from GetStaticLockState. For
        /// example, an offer locked by Elite before and now locked with PrePurchase on top plays
        /// to_unlocked, then the change to pre_purchase. An offer not locked before and now locked
        /// by Limited plays to_sold_out.
        /// </summary>
        public Task TurnLockAsync(MarketOfferModel offer, MarketBehaviorType? wasLockedByType, CancellationToken token)
        {
            var isPreviouslyLocked = wasLockedByType != null;

            AbstractAction changeStateAction = _lockStates.ChangeStateAndWait(GetStaticLockState(offer));

            if (isPreviouslyLocked)
            {
                if (offer.IsUnlocked)
                {
                    // Previously locked and now unlocked: Elite and PrePurchase get dedicated
                    // unlock transitions. Any other previous type, such as Limited, keeps the
                    // default change to unlocked or pre_purchase_unlocked.
                    switch (wasLockedByType)
                    {
                        case MarketBehaviorType.Elite:
                            changeStateAction = _lockStates.ChangeStateAndWait("to_unlocked");
                            break;
                        case MarketBehaviorType.PrePurchase:
                            changeStateAction = _lockStates.ChangeStateAndWait("to_pre_purchase_unlocked");
                            break;
                    }
                }
                else
                {
                    // Still locked, but by a different top behavior: the unlock transition plays
                    // first only when Elite was the old lock. Every other change goes straight to
                    // the new static state.
                    if (wasLockedByType != offer.TopPriorityLockBehaviorType
                        && wasLockedByType == MarketBehaviorType.Elite)
                    {
                        changeStateAction = new Sequence(
                            _lockStates.ChangeStateAndWait("to_unlocked"),
                            changeStateAction);
                    }
                }
            }
            else
            {
                if (offer.IsLocked && offer.TopPriorityLockBehaviorType == MarketBehaviorType.Limited)
                {
                    changeStateAction = _lockStates.ChangeStateAndWait("to_sold_out");
                }
            }

            // The chosen action runs on the lock holder's frame pulse and can be cancelled through
            // the token.
            return changeStateAction.StartActionAsync(_lockStates.FramePulse, token);
        }

        public void UpdateLimitCounter(MarketOfferModel offer)
        {
            SetupLimitCounter(offer);
        }

        public void ApplyDiscountPromotion(long newPrice, long oldPrice)
        {
            // The old price goes to the _old text node and the new price to the main one. The
            // two_values state then shows both.
            _oldPrice.SetText(oldPrice.ToCommaSeparatedString());
            _mainPrice.SetText(newPrice.ToCommaSeparatedString());

            _priceStates.ToState("two_values");
        }

        public void RemoveDiscountPromotion(long price)
        {
            // The old price text is emptied, then one_value shows only the main price.
            _oldPrice.SetText(string.Empty);
            _mainPrice.SetText(price.ToCommaSeparatedString());

            _priceStates.ToState("one_value");
        }

        private void SetupBehaviors(MarketOfferModel offer)
        {
            SetupStaticLock(offer);
            SetupRibbon(offer);
            SetupLimitCounter(offer);
        }

        private void SetupStaticLock(MarketOfferModel offer)
        {
            _lockStates.ToState(GetStaticLockState(offer));
        }

        /// <summary>
        /// Maps lock status to a state name. Locked by PrePurchase gives pre_purchase, by Limited
        /// gives sold_out, and any other top lock gives locked. An unlocked offer gives
        /// pre_purchase_unlocked if it has a PrePurchase behavior at all, else unlocked. Setup
        /// jumps to this state, while TurnLockAsync animates into it.
        /// </summary>
        private static string GetStaticLockState(MarketOfferModel offer)
        {
            if (offer.IsLocked)
            {
                switch (offer.TopPriorityLockBehaviorType)
                {
                    case MarketBehaviorType.PrePurchase:
                        return "pre_purchase";
                    case MarketBehaviorType.Limited:
                        return "sold_out";
                    default:
                        return "locked";
                }
            }

            return offer.HasBehavior(MarketBehaviorType.PrePurchase) 
                ? "pre_purchase_unlocked" 
                : "unlocked";
        }

        /// <summary>
        /// Elite wins over size. An Elite offer with TileSize 2 still gets the elite ribbon, a
        /// non-Elite offer with TileSize 2 gets bundle, and TileSize 1 or less gets default.
        /// </summary>
        private void SetupRibbon(MarketOfferModel offer)
        {
            if (offer.HasBehavior(MarketBehaviorType.Elite))
            {
                _ribbonStates.ToState("elite");
                return;
            }

            if (offer.TileSize > 1)
            {
                _ribbonStates.ToState("bundle");
                return;
            }

            _ribbonStates.ToState("default");
        }

        /// <summary>
        /// The counter shows only when the offer has a limited behavior that is not itself locked.
        /// A sold-out offer therefore falls back to default, as does an offer without that
        /// behavior.
        /// </summary>
        private void SetupLimitCounter(MarketOfferModel offer)
        {
            var limitBehavior = offer.GetBehavior<MarketLimitedBehavior>();

            if (limitBehavior != null && !limitBehavior.IsLocked)
            {
                _limitedCounterStates.ToState("show");
                _limitedCounterTextNode.SetText(limitBehavior.LeftCount.ToCommaSeparatedString());
                return;
            }

            _limitedCounterStates.ToState("default");
        }
    }
}
