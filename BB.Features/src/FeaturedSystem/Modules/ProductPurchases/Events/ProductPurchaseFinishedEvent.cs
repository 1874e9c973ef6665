/*
 * A controller event with no data that marks a finished product purchase; the private constructor
 * leaves Default as its only instance.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.Events
{
    public class ProductPurchaseFinishedEvent : IEvent
    {
        private ProductPurchaseFinishedEvent()
        {
        }

        public static readonly ProductPurchaseFinishedEvent Default = new ProductPurchaseFinishedEvent();
    }
}
