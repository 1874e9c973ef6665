/*
 * A controller event with no data that marks a started product purchase; the private constructor
 * leaves Default as its only instance.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.Events
{
    public class ProductPurchaseStartedEvent : IEvent
    {
        private ProductPurchaseStartedEvent()
        {
        }

        public static readonly ProductPurchaseStartedEvent Default = new ProductPurchaseStartedEvent();
    }
}
