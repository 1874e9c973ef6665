/*
 * Owns the market view and one presenter per offer. CreateViewAsync builds the market view with
 * every offer view as a sub-item and hands them to the arrange strategy; if arranging fails,
 * everything built is disposed. Only after that is a countdown created and the presenter
 * subscribed to offer clicks, the discount timer end and elite subscription changes. Model updates
 * pair offers by index, so offer i always receives Model.Offers[i]. Promotions are applied,
 * cleared or expired through a shared flag, which ensures a manual clear does not also raise
 * PromotionExpired.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Market.Presenters.Commands;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Libraries;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Presenters
{
    internal class MarketPresenter : IMarketPresenter
    {
        /// <summary>
        /// Empty default handlers let both events be raised without null checks.
        /// </summary>
        public event Action<int> OfferPurchaseRequested = _ => { };
        public event Action PromotionExpired = () => { };

        public int MarketSymbolsBalance { get; private set; }
        public MarketModel Model { get; private set; }
        public IMarketView View { get; private set; }

        private readonly Func<MarketModel, Task<IOperationResult<IMarketView>>> _viewFactory;
        private readonly Func<Task<IOperationResult<IMarketPrePurchaseLockedTooltip>>> _prePurchaseOfferLockedTooltipFactory;
        private readonly Func<Task<IOperationResult<IMarketReplacingOfferLockedTooltip>>> _replacingOfferLockedTooltipFactory;
        private readonly IMarketOfferPresenter[] _offers;
        private readonly Func<FeatureModel[], Task> _featuredTriggeringFunc;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IArrangeMarketOffersStrategy _offersStrategy;
        /// <summary>
        /// Elite status changes arrive as events without a token, so this token from construction
        /// is used for them.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        private CountdownBehavior _countdownBehavior;
        /// <summary>
        /// ClearActualPromotions sets this to false, so the next ExpirePromotions call only resets
        /// it to true and does not raise PromotionExpired again.
        /// </summary>
        private bool _firePromotionExpiredEvent = true;

        public MarketPresenter(
            MarketModel model,
            Func<MarketModel, Task<IOperationResult<IMarketView>>> viewFactory,
            Func<Task<IOperationResult<IMarketPrePurchaseLockedTooltip>>> prePurchaseOfferLockedTooltipFactory,
            Func<Task<IOperationResult<IMarketReplacingOfferLockedTooltip>>> replacingOfferLockedTooltipFactory,
            IMarketOfferPresenter[] offers,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            Func<FeatureModel[], Task> featuredTriggeringFunc,
            IArrangeMarketOffersStrategy offersStrategy,
            CancellationToken token)
        {
            Model = model;
            _viewFactory = viewFactory;
            _prePurchaseOfferLockedTooltipFactory = prePurchaseOfferLockedTooltipFactory;
            _offers = offers;
            _featuredTriggeringFunc = featuredTriggeringFunc;
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            _offersStrategy = offersStrategy;
            _cancellationToken = token;

            _replacingOfferLockedTooltipFactory = replacingOfferLockedTooltipFactory;
        }
        public async Task<IOperationResult<IMarketView>> CreateViewAsync(CancellationToken token)
        {
            IOperationResult<IMarketView> result = await CreateMarketViewWithOfferViewsAsync(token);
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return new OperationResult<IMarketView>();
            }

            View = result.Result;
            // The countdown is driven by the view's frame pulse, so it can exist only once View is
            // set. Dispose relies on it being non-null whenever View is.
            _countdownBehavior = new CountdownBehavior(View.FramePulse, View, 1000f, 1000f);
            Subscribe();

            return result;
        }
        public Task UpdateMarketAsync(MarketModel model, CancellationToken token)
        {
            // The model is replaced first, then all offers update at the same time, each from the
            // entry at its own index.
            Model = model;

            return Task.WhenAll(
                _offers.Select((offer, index) => offer.UpdateOfferAsync(Model.Offers[index], token)));
        }
        public Task UpdateMarketBalanceAsync(int marketSymbolsBalance, CancellationToken token)
        {
            return GetUpdateMarketBalanceAction(marketSymbolsBalance, View.Config.BalanceUpdateDurationMs)
                .StartActionAsync(View.FramePulse, token);
        }

        public AbstractAction GetUpdateMarketBalanceAction(int marketSymbolsBalance, int durationMs)
        {
            // The old balance is captured before the new one is stored, so the action animates
            // from old to new. MarketSymbolsBalance changes at once, even though the action runs
            // later.
            int oldBalance = MarketSymbolsBalance;
            MarketSymbolsBalance = marketSymbolsBalance;

            return View.BalanceComponent.GetBalanceChangeAction(oldBalance, marketSymbolsBalance, durationMs);
        }

        public Task ShowNotEnoughBalanceAsync(int offerNumber, CancellationToken token)
        {
            // An unknown offer number yields an already completed task.
            IMarketOfferPresenter offerPresenter = _offers.FirstOrDefault(o => o.Model.OfferNumber == offerNumber);

            return offerPresenter == null
                ? Task.CompletedTask
                : offerPresenter.ShowNotEnoughBalanceTooltipAsync(token);
        }

        public void ApplyActivePromotions()
        {
            // Pairs offers with the model by index, as UpdateMarketAsync does.
            _offers.ForEach((offer, index) => offer.ApplyActualPromotions(Model.Offers[index]));

            MarketPromotionModel promotion = Model.ActivePromotion;
            if (promotion == null)
            {
                return;
            }

            // The title is set for any promotion type, but only a discount starts the countdown. A
            // missing ExpiresIn counts as 0.
            View.SetMarketTitle(promotion.Type, promotion.Data.Percentage);

            if (promotion.Type == MarketPromotionType.Discount)
            {
                _countdownBehavior.Start(promotion.Data.ExpiresIn.GetValueOrDefault());
            }
        }
        public void UpdateActivePromotions(MarketModel promotedMarket)
        {
            // The old promotions are cleared before the model is swapped, so the view drops them
            // first. This also suppresses the next ExpirePromotions call.
            ClearActualPromotions();
            Model = promotedMarket;
            ApplyActivePromotions();
        }
        
        public void SetMarketSymbolsBalance(int marketSymbolsBalance)
        {
            MarketSymbolsBalance = marketSymbolsBalance;
            View.BalanceComponent.SetBalance(marketSymbolsBalance);
        }
        
        public void ExpirePromotions()
        {
            // Raises the event only when the promotions were not already cleared.
            // ClearActualPromotions leaves the flag false, and the line below sets it back to
            // true.
            if (_firePromotionExpiredEvent)
            {
                ClearActualPromotions();
                PromotionExpired();
            }

            _firePromotionExpiredEvent = true;
        }

        public void Dispose()
        {
            // View is null when creation was cancelled or failed, and then nothing was subscribed.
            // Unsubscribe also disposes each offer presenter.
            if (View != null)
            {
                Unsubscribe();
                _countdownBehavior.Dispose();

                View.RemoveFromParentSafe();
                View.Dispose();
            }
        }

        private async Task<IOperationResult<IMarketView>> CreateMarketViewWithOfferViewsAsync(CancellationToken token)
        {
            // Each offer initializes its own view as a sub-item and gets the total offer count for
            // its draw order.
            IOperationResult<IMarketView> result = await new ViewFactoryFlow<IMarketView>(() => _viewFactory(Model), token, "CreateViewAsync")
                .WithSubItems(_offers, p => p.InitializeViewAsync(Model.Offers.Length, token), (_, __) => { })
                .RunAsync();

            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return new OperationResult<IMarketView>();
            }

            IMarketView marketView = result.Result;
            // The strategy receives the offer views. On failure both the market view and every
            // offer are disposed and an empty result is returned.
            if (!_offersStrategy.TryArrange(marketView, _offers.SelectArray(x => x.View)))
            {
                marketView.Dispose();
                _offers.ForEach(o => o.Dispose());

                return new OperationResult<IMarketView>();
            }

            return new OperationResult<IMarketView>(marketView);
        }
        private void Subscribe()
        {
            _offers.ForEach(x => x.PurchaseRequested += OnPurchaseRequested);
            View.DiscountTimerEnd += ExpirePromotions;
            _eliteSubscriptionFacade.SubscriptionActivated += OnEliteSubscriptionActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated += OnEliteSubscriptionDeactivated;
        }
        private void Unsubscribe()
        {
            _offers?.ForEach(x =>
            {
                x.PurchaseRequested -= OnPurchaseRequested;
                x.Dispose();
            });

            View.DiscountTimerEnd -= ExpirePromotions;
            _eliteSubscriptionFacade.SubscriptionActivated -= OnEliteSubscriptionActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= OnEliteSubscriptionDeactivated;
        }

        private void ClearActualPromotions()
        {
            _firePromotionExpiredEvent = false;
            _countdownBehavior.Stop();

            View.ResetMarketTitle();
            _offers.ForEach(o => o.RemovePromotion());
        }

        /// <summary>
        /// The decision order is as follows. A Replaced offer whose dropdown can open, and which is
        /// not elite or has an active elite subscription, opens the dropdown and stops there. A
        /// Replaced offer whose dropdown cannot open locks it and falls through. Then an unlocked
        /// offer requests a purchase, an elite-locked offer triggers the elite features, and a
        /// pre-purchase lock shows its tooltip. Otherwise nothing happens.
        /// </summary>
        private async void OnPurchaseRequested(int offerNumber)
        {
            IMarketOfferPresenter offer = _offers.FirstOrDefault(o => o.Model.OfferNumber == offerNumber);
            if (offer == null)
            {
                return;
            }

            if (offer.Model.HasBehavior(MarketBehaviorType.Replaced))
            {
                if (offer.NeedShowReplacingOffersDropdown)
                {
                    // An elite offer without an active subscription falls through to the lock
                    // checks below.
                    if (!offer.Model.HasBehavior(MarketBehaviorType.Elite) || _eliteSubscriptionFacade.IsSubscriptionActive)
                    {
                        await offer.ShowReplacingOffersDropdownAsync();

                        if (Model.ShowReplacedOfferTutorial)
                        {
                            await CreateAndShowLockedTooltipAsync(
                                _replacingOfferLockedTooltipFactory,
                                offer.View.RewardsDropdown.ReplacingTooltipTarget);
                        }

                        // The tutorial flag is cleared on the first dropdown opening, whether or
                        // not the tooltip was shown.
                        Model.ShowReplacedOfferTutorial = false;

                        return;
                    }
                }
                else
                {
                    offer.LockReplacingOffersDropdown();
                }
            }

            if (!offer.Model.IsLocked)
            {
                OfferPurchaseRequested(offerNumber);

                return;
            }

            MarketEliteBehavior eliteBehavior = offer.Model.GetBehavior<MarketEliteBehavior>();
            // Matches only a non-null elite behavior whose IsLocked is true.
            if (eliteBehavior is { IsLocked: true })
            {
                await _featuredTriggeringFunc(Model.EliteFeatures);

                return;
            }

            if (offer.Model.TopPriorityLockBehaviorType == MarketBehaviorType.PrePurchase)
            {
                await CreateAndShowLockedTooltipAsync(_prePurchaseOfferLockedTooltipFactory, offer.View.PrePurchaseTooltipTarget);
            }
        }
        private async Task CreateAndShowLockedTooltipAsync<T>(Func<Task<IOperationResult<T>>> factory, AbstractNode target) where T : class, ITooltip
        {
            IOperationResult<T> result = await factory();
            // A cancelled tooltip creation is disposed and nothing is shown.
            if (result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return;
            }

            T tooltip = result.Result;
            // The tooltip is placed in View.Content at the target's position relative to that
            // node.
            Vector2D relativePosition = target.CalculateRelativePosition(View.Content);

            tooltip.ShowInRelativePosition(View.Content, relativePosition);
        }

        private void OnEliteSubscriptionActivated() => ChangeEliteStatus(true);
        private void OnEliteSubscriptionDeactivated() => ChangeEliteStatus(false);
        private async void ChangeEliteStatus(bool isEliteActive)
        {
            // All offers change their elite lock at the same time, using the presenter-wide token.
            await Task.WhenAll(_offers.Select(x => x.TurnEliteLockAsync(isEliteActive, _cancellationToken)));
        }
    }
}
