using System;
using BB.Features.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Utils;
using BB.Utils;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Builds the extra of a cash payment from the product of the older cash payment flow: a fresh
    /// purchase GUID and start time each call, the signed-in user and the current scene, and the
    /// product's extra fields beside the named ones.
    /// </summary>
    public class PaymentExtraFactory : IPaymentExtraFactory
    {
        private readonly GameSession _gameSession;
        private readonly ISceneHolder _sceneHolder;

        public PaymentExtraFactory(GameSession gameSession, ISceneHolder sceneHolder)
        {
            _gameSession = gameSession;
            _sceneHolder = sceneHolder;
        }

        public PaymentExtra Create(ProductModel product)
        {
            var extra = new PaymentExtra
            {
                ProductId = product.Id,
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
            extra.SetExtraFields(product.Extra);
            return extra;
        }
    }
}
