/*
 * Describes a product paid for in in-game currency. It adds cost, currency and the reward event
 * used to select granted rewards to the shared product fields.
 */
using BB.Features.Payments.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    internal class InGameCurrencyPaymentProduct : PaymentProduct
    {
        public readonly int Cost;
        public readonly CurrencyType CurrencyType;
        public readonly RewardEvent RewardEvent;


        public InGameCurrencyPaymentProduct(int productId, string purchaseContext, PaymentProductContext productContext, int cost, CurrencyType currencyType, RewardEvent rewardEvent) : 
            base(productId, PaymentType.InGameCurrency, purchaseContext, productContext) 
        {
            Cost = cost;
            CurrencyType = currencyType;
            RewardEvent = rewardEvent;
        }

        /// <summary>
        /// Display strings are the raw number and the enum name. For example, Cost 80 in Coins
        /// shows "80" and "Coins".
        /// </summary>
        public override string DisplayCost => Cost.ToString();
        public override string DisplayCurrency => CurrencyType.ToString();
    }
}
