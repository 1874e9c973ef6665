/*
 * Registers the cash purchase pieces under their shared interfaces: the action handler that runs
 * purchases, the binder and factory for PurchaseProduct components, and the price formatter that
 * reads store prices.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Actions;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases
{
    public class CashPurchasesModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentActionHandler, CashProductPurchaseActionHandler>();
            container.Register<IComponentBinder, CashProductPurchaseComponentBinder>();
            container.Register<IComponentFactory, CashProductPurchaseComponentFactory>();
            // The formatter class is internal, so code outside its assembly can reach it only
            // through IFeaturedSystemPriceFormatter.
            container.Register<IFeaturedSystemPriceFormatter, CashPurchasePriceFormatter>();
        }
    }
}
