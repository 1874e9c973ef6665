/*
 * Builds a CashProductPurchaseComponent from a PurchaseProduct DTO, copying its fields and
 * resolving a currency symbol from the currency type through a fixed lookup table.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components
{
    public class CashProductPurchaseComponentFactory : ComponentFactoryBase
    {
        public CashProductPurchaseComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory) { }


        public override ComponentType SupportedComponent => ComponentType.PurchaseProduct;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var componentData = component.data;

            var currencySymbol = ResolveSymbol(componentData.currency_type);

            // The DTO's forceUSD flag becomes EnforceEmbeddedPrice on the component.
            return new CashProductPurchaseComponent(componentData.product_id, componentData.product_sku, componentData.cost,
                                                    componentData.currency_type, currencySymbol, componentData.product_url, componentData.sale_id, componentData.forceUSD, componentData.offer_id, componentData.offer_hash, componentData.purchase_type, componentData.purchase_context);
        }

        /// <summary>
        /// Only "usd" has an entry, so every other currency type resolves to an empty symbol.
        /// </summary>
        private static readonly Dictionary<string, string> CurrencyTypeSymbolMapping = new Dictionary<string, string>() { { "usd", "$" } };

        private static string ResolveSymbol(string type)
        {
            // The type is lowercased first, so "USD" and "usd" both give "$"; the type must not be
            // null.
            if (!CurrencyTypeSymbolMapping.TryGetValue(type.ToLowerInvariant(), out var currencySymbol))
            {
                currencySymbol = string.Empty;
            }

            return currencySymbol;
        }
    }
}
