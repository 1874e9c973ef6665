/*
 * Registers the market feature with the IoC container: its API, communication and conversion
 * services, the presenter and view factories, the path resolver, the offer-arrangement strategy,
 * the concrete view and popup types, and the market controller. Every registration of a view,
 * popup or tooltip type is marked ExternallyOwned, while the services, factories and strategy are
 * not. The view factory and presenter factory receive the path resolver, the arrangement strategy
 * and the rewards command through these registrations.
 */
using BB.Features.Composition.Infra;
using BB.Features.Market.Common.Communication;
using BB.Features.Market.Common.Resources;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Popups;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Market.Presenters.Commands;
using Ioc;

// ReSharper disable RedundantNameQualifier

namespace BB.Features.Market.Composition
{
    public class MarketModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            //Common
            builder.Register<IMarketConverter, MarketConverter>();
            builder.Register<IMarketApi, MarketApi>();
            builder.Register<IMarketCommunicationService, MarketCommunicationService>();
            builder.Register<IMarketPresenterFactory, MarketPresenterFactory>();
            // MarketViewFactory takes this resolver as its source for every asset path.
            builder.Register<IMarketPathResolver, MarketPathResolver>();
            builder.Register<IMarketPurchaseCompletePopupView, MarketPurchaseCompletePopupView>().ExternallyOwned();
            builder.Register<IMarketDiscountActivationPopupView, MarketDiscountActivationPopupView>()
                .ExternallyOwned();
            builder.Register<IMarketTakeOrLeaveDiscountActivationPopupView, MarketTakeOrLeaveDiscountActivationPopupView>()
                .ExternallyOwned();
            builder.Register<IMarketCloseTakeOrLeaveDiscountPopupView, MarketCloseTakeOrLeaveDiscountPopupView>()
                .ExternallyOwned();
            builder.Register<IMarketUpdatedPopupView, MarketUpdatedPopupView>().ExternallyOwned();

            //View
            builder.Register<IMarketViewFactory, MarketViewFactory>();
            // This is the strategy injected into MarketPresenterFactory, so every market arranges
            // its offers top-down unless this line is changed.
            builder.Register<IArrangeMarketOffersStrategy, ArrangeMarketOffersTopDownStrategy>();
            builder.Register<IMarketView, MarketView>().ExternallyOwned();
            builder.Register<IMarketOfferView, MarketOfferView>().ExternallyOwned();
            builder.Register<IMarketPrePurchaseLockedTooltip, MarketPrePurchaseLockedTooltip>().ExternallyOwned();
            builder.Register<IMarketReplacingOfferLockedTooltip, MarketReplacingOfferLockedTooltip>()
                .ExternallyOwned();

            // The controller is added through RegisterController, not through the
            // interface-to-type Register calls used above.
            builder.RegisterController<MarketController>();
        }
    }
}
