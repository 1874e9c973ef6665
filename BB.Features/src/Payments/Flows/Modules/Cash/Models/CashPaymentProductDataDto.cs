/*
 * Plain data holder for a cash product's sku, url, cost, currency and purchase type.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    public class CashPaymentProductDataDto
    {
        public string sku;
        public string url;
        public string cost;
        public string currency;
        public string purchaseType;
    }
}
