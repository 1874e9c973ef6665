/*
 * Builds and drives the view for one market offer. InitializeViewAsync creates the view through
 * the injected factory, then sets up, in order, the model, the draw order, the price component and
 * the reward components. After that it relays the view's clicks as PurchaseRequested. Later calls
 * replace Model and push the differences to the view: the limit counter, lock transitions, the
 * replacing-offers dropdown and discount prices. Every public member except the constructor and
 * Dispose uses View, so InitializeViewAsync must have succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Behaviors;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Components;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.UI.Controls;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Libraries;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Presenters
{
    internal class MarketOfferPresenter : IMarketOfferPresenter
    {
        /// <summary>
        /// The empty default handler lets the event be raised without a null check.
        /// </summary>
        public event Action<int> PurchaseRequested = _ => { };

        public MarketOfferModel Model { get; private set; }
        public IMarketOfferView View { get; private set; }
        /// <summary>
        /// True only for an offer with Replaced behavior that has more than one reward set to
        /// choose from and whose dropdown is still closed.
        /// </summary>
        public bool NeedShowReplacingOffersDropdown =>
            Model.HasBehavior(MarketBehaviorType.Replaced) &&
            Model.OfferRewardViews.Length > 1 &&
            View.RewardsDropdown.State == MarketOffersDropdownState.Closed;

        private readonly Func<MarketOfferModel, Task<IOperationResult<IMarketOfferView>>> _viewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public MarketOfferPresenter(
            MarketOfferModel model,
            Func<MarketOfferModel, Task<IOperationResult<IMarketOfferView>>> viewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            Model = model;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _viewFactory = viewFactory;
        }
        public async Task<IOperationResult<IMarketOfferView>> InitializeViewAsync(int offersCount, CancellationToken token)
        {
            // Steps run in order on the created view. The draw order reverses the offer number:
            // with offersCount 3, offer 1 gets 3 and offer 3 gets 1.
            IOperationResult<IMarketOfferView> result =
                await new ViewFactoryFlow<IMarketOfferView>(() => _viewFactory(Model), token)
                    .WithVoid(v => v.Setup(Model))
                    .WithVoid(v => v.LayoutItem.DrawOrder = offersCount - Model.OfferNumber + 1)
                    .WithTask(v =>
                        _setupRewardsComponentCommand.ExecuteAsync(v.PriceComponent, Model.PriceViews, token))
                    .WithTask(v =>
                        SetupOfferRewardsAsync(v.RewardsDropdown, token))
                    .RunAsync();

            // On cancellation any view that was produced is disposed and an empty result is
            // returned. View stays unset, so Dispose does nothing.
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return new OperationResult<IMarketOfferView>();
            }

            View = result.Result;
            // Dispose removes this handler.
            View.OfferClicked += OnOfferClicked;

            return result;
        }
        public Task UpdateOfferAsync(MarketOfferModel newModel, CancellationToken token)
        {
            // The old model is kept because the lock transition and the dropdown move compare the
            // old state with the new one.
            MarketOfferModel oldModel = Model;
            Model = newModel;

            // Each step runs only when its condition is true. The conditions are evaluated here,
            // while the flow is built, against the new model.
            return new Flow(token)
                .WithVoid(() => View.UpdateLimitCounter(Model), Model.HasBehavior(MarketBehaviorType.Limited))
                .WithTask(() => View.TurnLockAsync(Model, oldModel.TopPriorityLockBehaviorType, token),
                    oldModel.TopPriorityLockBehaviorType != Model.TopPriorityLockBehaviorType)
                .WithTask(() => MoveDownReplacingOffersAsync(oldModel, token),
                    Model.HasBehavior(MarketBehaviorType.Replaced) && View.RewardsDropdown.State == MarketOffersDropdownState.Locked)
                .Run();
        }
        public async Task ShowNotEnoughBalanceTooltipAsync(CancellationToken token)
        {
            await View.NotEnoughBalanceTooltip.ShowAsync(token);

            // On cancellation the dropdown is left as it is.
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (Model.HasBehavior(MarketBehaviorType.Replaced) &&
                View.RewardsDropdown.State != MarketOffersDropdownState.Closed)
            {
                View.RewardsDropdown.Close();
            }
        }
        public Task TurnEliteLockAsync(bool isEliteActive, CancellationToken token)
        {
            // Only offers that carry an elite behavior react.
            MarketEliteBehavior eliteBehavior = Model.GetBehavior<MarketEliteBehavior>();
            if (eliteBehavior == null)
            {
                return Task.CompletedTask;
            }

            // The top-priority lock is read before the flag changes, because changing the flag can
            // change it, and the view turns from the old lock to the new one.
            MarketBehaviorType? oldTopPriority = Model.TopPriorityLockBehaviorType;
            eliteBehavior.IsEliteActive = isEliteActive;

            return View.TurnLockAsync(Model, oldTopPriority, token);
        }
        public Task ShowReplacingOffersDropdownAsync() => View.RewardsDropdown.OpenAsync();
        public void LockReplacingOffersDropdown() => View.RewardsDropdown.Lock();

        public void ApplyActualPromotions(MarketOfferModel discountedOffer)
        {
            // The model is replaced in every case, but the view is touched only when the new model
            // carries actual promotions.
            Model = discountedOffer;

            if (Model.ContainsActualPromotions)
            {
                View.ApplyDiscountPromotion(Model.DiscountedPriceAmount, Model.PriceAmount);
            }
        }
        public void RemovePromotion() => View.RemoveDiscountPromotion(Model.PriceAmount);

        public void Dispose()
        {
            if (View != null)
            {
                View.OfferClicked -= OnOfferClicked;
                View.RemoveFromParentSafe();
                View.Dispose();
            }
        }

        private void OnOfferClicked(int offerNumber) => PurchaseRequested(offerNumber);

        private Task SetupOfferRewardsAsync(IMarketOffersDropdownComponent offersDropdown, CancellationToken token)
        {
            if (!Model.HasBehavior(MarketBehaviorType.Replaced))
            {
                return SetupNotReplacingOfferRewardsAsync(offersDropdown, token);
            }

            return SetupReplacingOfferRewardsAsync(offersDropdown, token);
        }
        private async Task SetupNotReplacingOfferRewardsAsync(IMarketOffersDropdownComponent offersDropdown, CancellationToken token)
        {
            // An offer without replacements shows only the first reward component. With no
            // components nothing is set up.
            IMarketOfferRewardComponent rewardComponent = offersDropdown.RewardComponents.FirstOrDefault();
            if (rewardComponent == null)
            {
                return;
            }

            rewardComponent.Show();
            await _setupRewardsComponentCommand.ExecuteAsync(rewardComponent.Rewards, Model.RewardViews, token);
        }
        private async Task SetupReplacingOfferRewardsAsync(IMarketOffersDropdownComponent offersDropdown, CancellationToken token)
        {
            IReadOnlyList<IMarketOfferRewardComponent> rewardComponents = offersDropdown.RewardComponents;
            // Reward sets are cut to the number of components: 3 components and 5 sets keep the
            // first 3 sets.
            RewardModel[][] offerRewards = Model.OfferRewardViews
                .Take(rewardComponents.Count)
                .ToArray();

            offersDropdown.SetupClosed(offerRewards.Length);
            rewardComponents.ForEach(x => x.Show());

            // Components are filled from the end, last with last. With 3 components and 2 sets,
            // component 2 gets set 1, component 1 gets set 0, and component 0 stays shown but
            // unset. Cancellation stops the loop between sets.
            for (int i = rewardComponents.Count - 1, j = offerRewards.Length - 1; i >= 0 && j >= 0; i--, j--)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(rewardComponents[i].Rewards, offerRewards[j], token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }
        private async Task MoveDownReplacingOffersAsync(MarketOfferModel oldModel, CancellationToken token)
        {
            // If the new model has at least as many reward sets as the old one, the components are
            // rebuilt and the dropdown reopens. With fewer sets, for example 3 old and 2 new, the
            // existing components only move down.
            if (Model.OfferRewardViews.Length >= oldModel.OfferRewardViews.Length)
            {
                await SetupReplacingOfferRewardsAsync(View.RewardsDropdown, token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                await View.RewardsDropdown.OpenAsync();
            }
            else
            {
                View.RewardsDropdown.MoveDown();
            }

            // The price is refreshed last because the new model may differ in promotions.
            SetupActualPrice();
        }
        /// <summary>
        /// Shows either the discounted price against the full one, or only the full price.
        /// </summary>
        private void SetupActualPrice()
        {
            if (Model.ContainsActualPromotions)
            {
                View.ApplyDiscountPromotion(Model.DiscountedPriceAmount, Model.PriceAmount);

                return;
            }

            View.RemoveDiscountPromotion(Model.PriceAmount);
        }
    }
}
