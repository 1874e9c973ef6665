/*
 * Turns a generic PaymentProductDto into an InGameCurrencyPaymentProduct. It reads cost, currency
 * and reward event from productData2 and copies the product context.
 */
using System;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency
{
    internal class InGameCurrencyFlowConverter : IPaymentsFlowConverter, ISupportable<PaymentType>
    {
        public PaymentType SupportedKey => PaymentType.InGameCurrency;

        public PaymentProduct Convert(PaymentProductDto dto)
        {
            var productData = dto.productData2;
            var productContext = PaymentProductContext.CreateFrom(dto.productContext);
            // A missing rewardEvent defaults to RewardEvent.STORE. A present int is cast directly,
            // so a value outside the listed ones still yields an enum value. productData2 must be
            // set, or this throws NullReferenceException.
            return new InGameCurrencyPaymentProduct(dto.productId, dto.purchaseContext, productContext, productData.cost, ParseCurrency(productData.currencyType), productData.rewardEvent.HasValue ? (RewardEvent)productData.rewardEvent.Value : RewardEvent.STORE);
        }

        private static CurrencyType ParseCurrency(string currencyType)
        {
            // Matching ignores case. "credits" gives Credits, while null or unrecognised text such
            // as "gems" gives Unknown.
            if (string.Equals("COINS", currencyType, StringComparison.OrdinalIgnoreCase)) {
                return CurrencyType.Coins;
            } else if (string.Equals("CREDITS", currencyType, StringComparison.OrdinalIgnoreCase)) {
                return CurrencyType.Credits;
            } else if (string.Equals("POWERUPS", currencyType, StringComparison.OrdinalIgnoreCase)) {
                return CurrencyType.Powerups;
            }
            return CurrencyType.Unknown;
        }
    }
}
