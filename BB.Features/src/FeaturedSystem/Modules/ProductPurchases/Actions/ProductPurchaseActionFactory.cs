/*
 * Builds the concrete action model for a product-purchase action from feature data, choosing the
 * variant by the runtime type of the parent component it belongs to. Cash parents pass their
 * product, price, offer and context fields straight through. In-game currency parents have their
 * cost converted to an integer and their currency string mapped to the enum by ParseCurrency. The
 * factory holds no state between calls.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using CurrencyType = BB.Features.Payments.Flows.Modules.InGameCurrency.Models.CurrencyType;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions
{
    public class ProductPurchaseActionFactory : IComponentActionFactory
    {
        /// <summary>
        /// This value is also passed into the unsupported-parent exception, along with both
        /// components.
        /// </summary>
        public ActionType SupportedActionType => ActionType.ProductPurchase;

        /// <summary>
        /// The action type follows the parent component's type. Any parent other than cash or
        /// in-game currency throws.
        /// </summary>
        public ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDto, ComponentModel parentComponent)
        {
            // A null parentComponent matches neither type pattern and so reaches the throw below.
            switch (parentComponent)
            {
                case CashProductPurchaseComponent cashComponent:
                    {
                        // All eleven fields are passed by position, so reordering them here or in
                        // the action's constructor can swap values of matching types with no
                        // compile error.
                        return new CashPurchases.Actions.CashProductPurchaseAction(cashComponent.ProductId, cashComponent.Cost,
                                                                                   cashComponent.CurrencyType, cashComponent.ProductSku, cashComponent.ProductUrl,
                                                                                   cashComponent.SaleId, cashComponent.EnforceEmbeddedPrice, cashComponent.OfferId, cashComponent.OfferHash, cashComponent.PurchaseType, cashComponent.PurchaseContext);
                    }

                case IacProductPurchaseComponent iacComponent:
                    {
                        // int.Parse throws when the component's Cost is not an integer, so in-game
                        // currency costs must be whole numbers.
                        return new IacPurchases.Actions.IacProductPurchaseAction(iacComponent.ProductId, int.Parse(iacComponent.Cost), ParseCurrency(iacComponent.Currency), iacComponent.PurchaseContext);
                    }
            }

            throw ComponentActionsExceptionsCreator.GetParentComponentIsNotSupported(buildingComponent, SupportedActionType, parentComponent);
        }

        /// <summary>
        /// Comparison ignores case. Unrecognized or null values map to Unknown rather than
        /// throwing.
        /// </summary>
        private static CurrencyType ParseCurrency(string currency)
        {
            // Each check is an exact whole-string match, so "coins" gives Coins, while "coin" or "
            // COINS" falls through to Unknown.
            if ("COINS".Equals(currency, StringComparison.OrdinalIgnoreCase))
            {
                return CurrencyType.Coins;
            }

            if ("CREDITS".Equals(currency, StringComparison.OrdinalIgnoreCase))
            {
                return CurrencyType.Credits;
            }

            if ("POWERUPS".Equals(currency, StringComparison.OrdinalIgnoreCase))
            {
                return CurrencyType.Powerups;
            }

            return CurrencyType.Unknown;
        }
    }
}
