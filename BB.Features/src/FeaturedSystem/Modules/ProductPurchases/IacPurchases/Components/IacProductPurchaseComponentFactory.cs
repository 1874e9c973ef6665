/*
 * Turns a server ComponentDto of type IacPurchaseProduct into an IacProductPurchaseComponent. It
 * copies the product id, cost amount, currency type and purchase context from the DTO data without
 * any checks.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components
{
    public class IacProductPurchaseComponentFactory : ComponentFactoryBase
    {
        public IacProductPurchaseComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.IacPurchaseProduct;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            // Unlike the reward and styled-UI factories, nothing here throws
            // InvalidComponentException, so missing values are copied through as they are.
            var data = component.data;
            var productId = data.product_id;
            var cost = data.cost_amount;
            var currency = data.currency_type;
            var purchaseContext = data.purchase_context;

            return new IacProductPurchaseComponent(productId, cost, currency, purchaseContext);
        }
    }
}
