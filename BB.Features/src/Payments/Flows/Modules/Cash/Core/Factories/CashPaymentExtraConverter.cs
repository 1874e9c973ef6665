/*
 * Builds the PaymentExtra record for a cash product purchase. Product fields are copied, purchase
 * values are added from the user session, the scene holder and the clock, and the product's
 * context becomes the extra fields.
 */
using System;
using BB.Features.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Models;
using BB.Utils;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Factories
{
    internal class CashPaymentExtraConverter : ICashPaymentExtraConverter
    {
        private readonly GameSession _gameSession;
        private readonly ISceneHolder _sceneHolder;

        public CashPaymentExtraConverter(
            GameSession gameSession,
            ISceneHolder sceneHolder)
        {
            _gameSession = gameSession;
            _sceneHolder = sceneHolder;
        }
        
        public PaymentExtra ConvertToExtra(CashPaymentProduct product)
        {
            // Each call stamps a new GUID in "N" format (32 hex digits, no hyphens) and the
            // current Unix time, so two conversions of the same product yield distinct purchases.
            var extra = new PaymentExtra
            {
                ProductId = product.ProductId,
                ProductSku = product.Sku,
                Cost = product.Cost,
                CurrencyType = product.Currency,
                ProductUrl = product.Url,
                PurchaseType = product.PurchaseType,
                PurchaseContext = product.PurchaseContext,
                PurchaseGuid = Guid.NewGuid().ToString("N"),
                StartTime = Time.UnixTimestamp,
                UserId = _gameSession.UserProfile.UserId,
                RefId = _sceneHolder.RefId,
                Scene = _sceneHolder.SceneString
            };
            
            // SetExtraFields clears before merging, so the extras hold exactly the product
            // context's exported entries.
            extra.SetExtraFields(product.ProductContext.Export());

            return extra;
        }
    }
}
