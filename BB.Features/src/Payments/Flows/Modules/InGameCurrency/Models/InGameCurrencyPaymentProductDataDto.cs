/*
 * Raw in-game-currency product data from a PaymentProductDto; rewardEvent may be absent.
 */
namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    public class InGameCurrencyPaymentProductDataDto
    {
        public int cost;
        public string currencyType;
        public int? rewardEvent;
    }
}
