/*
 * Creates a market presenter from a market model plus delegates that build its views and trigger
 * featured items, all tied to one cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Market.Presenters;
using Core;

namespace BB.Features.Market.Common.Resources
{
    internal interface IMarketPresenterFactory
    {
        /// <summary>
        /// Views are passed as async factories rather than instances, so the presenter decides when
        /// to build each one. The offer factory takes a single MarketOfferModel, and both tooltip
        /// factories take no arguments. Each factory returns an IOperationResult, and
        /// featuredTriggeringFunc receives an array of FeatureModel.
        /// </summary>
        IMarketPresenter CreateMarketPresenter(
            MarketModel model, 
            Func<MarketModel, Task<IOperationResult<IMarketView>>> viewFactory,
            Func<MarketOfferModel, Task<IOperationResult<IMarketOfferView>>> subViewFactory,
            Func<Task<IOperationResult<IMarketPrePurchaseLockedTooltip>>> prePurchaseTooltipViewFactory,
            Func<Task<IOperationResult<IMarketReplacingOfferLockedTooltip>>> replacingOfferTooltipFactory,
            Func<FeatureModel[], Task> featuredTriggeringFunc,
            CancellationToken token);
    }
}
