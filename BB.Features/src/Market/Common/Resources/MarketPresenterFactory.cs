/*
 * Builds the presenter tree for one market. It first makes one offer presenter for each entry of
 * the model's offers, then hands those presenters to a new MarketPresenter together with the
 * injected subscription, arrangement and rewards dependencies. No view is created here; the view
 * and tooltip factories are passed on as delegates for the presenters to call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Market.Presenters;
using BB.Features.Market.Presenters.Commands;
using BB.Features.Rewards.Command;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;
using Core;

namespace BB.Features.Market.Common.Resources
{
    internal class MarketPresenterFactory : IMarketPresenterFactory
    {
        /// <summary>
        /// This delegate returns a subscription facade for a given SubscriptionType. It is passed
        /// unchanged to every market presenter built here.
        /// </summary>
        private readonly Func<SubscriptionType, ISubscriptionFacade> _subscriptionFacadeFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IArrangeMarketOffersStrategy _offersStrategy;

        public MarketPresenterFactory(
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IArrangeMarketOffersStrategy offersStrategy)
        {
            _subscriptionFacadeFactory = subscriptionFacadeFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _offersStrategy = offersStrategy;
        }

        public IMarketPresenter CreateMarketPresenter(
            MarketModel model,
            Func<MarketModel, Task<IOperationResult<IMarketView>>> viewFactory,
            Func<MarketOfferModel, Task<IOperationResult<IMarketOfferView>>> subViewFactory,
            Func<Task<IOperationResult<IMarketPrePurchaseLockedTooltip>>> prePurchaseOfferLockedTooltipFactory,
            Func<Task<IOperationResult<IMarketReplacingOfferLockedTooltip>>> replacingOfferLockedTooltipFactory,
            Func<FeatureModel[], Task> featuredTriggeringFunc,
            CancellationToken token)
        {
            // Offer presenters are built before the market presenter, because the market
            // presenter's constructor takes the finished offer array.
            var offers = model.Offers.SelectArray(x => CreateOfferPresenter(x, subViewFactory));
            // The same cancellation token goes to the market presenter. The arrangement strategy
            // is injected once here and reused by every market this factory builds.
            return new MarketPresenter(model, viewFactory, prePurchaseOfferLockedTooltipFactory,
                replacingOfferLockedTooltipFactory,
                offers, _subscriptionFacadeFactory, featuredTriggeringFunc, _offersStrategy, token);
        }

        private IMarketOfferPresenter CreateOfferPresenter(
            MarketOfferModel model,
            Func<MarketOfferModel, Task<IOperationResult<IMarketOfferView>>> viewFactory)
        {
            // All offer presenters share the single setup-rewards command instance held by this
            // factory.
            return new MarketOfferPresenter(model, viewFactory, _setupRewardsComponentCommand);
        }
    }
}
