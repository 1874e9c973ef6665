/*
 * Buys an in-game-currency product. It checks the local coin or credit balance, asks the server to
 * redeem the product, and turns the outcome into a completed or failed
 * InGameCurrencyPaymentTicket. A redeem failure becomes a failed ticket whose error reason drives
 * later handling. A success carries the rewards whose group matches the response's reward group.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Common;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication.Dtos;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models.Issues;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Utils;
using Core;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency
{
    internal class InGameCurrencyBuyProductFlowCommand : IBuyProductFlowCommand, ISupportable<PaymentType>
    {
        private readonly IInGameCurrencyApi _inGameCurrencyApi;
        private readonly GameSession _gameSession;
        private readonly IRewardsManager _rewardsManager;

        public InGameCurrencyBuyProductFlowCommand(IInGameCurrencyApi inGameCurrencyApi, GameSession gameSession, IRewardsManager rewardsManager)
        {
            _inGameCurrencyApi = inGameCurrencyApi;
            _gameSession = gameSession;
            _rewardsManager = rewardsManager;
        }

        public PaymentType SupportedKey => PaymentType.InGameCurrency;

        public async Task<IOperationResult<PaymentTicket>> ExecuteAsync(PaymentProduct paymentProduct, CancellationToken token)
        {
            // The cast throws if it is given any other PaymentProduct subtype.
            var product = (InGameCurrencyPaymentProduct) paymentProduct;
            // Only coins and credits are checked locally. With 50 coins and Cost 80 the purchase
            // fails without a server call, while Cost 50 passes. Powerups and Unknown match no
            // case and go straight to the server.
            switch (product.CurrencyType) {
                case CurrencyType.Coins when _gameSession.UserInventory.Coins < product.Cost:
                    return InGameCurrencyPaymentTicket.CreateFailed(product, new NotEnoughCoinsErrorReason()).ToOperation();
                case CurrencyType.Credits when _gameSession.UserInventory.Credits < product.Cost:
                    return InGameCurrencyPaymentTicket.CreateFailed(product, new NotEnoughCreditsErrorReason()).ToOperation();
            }

            var redeemResult = await RedeemAsync(product);
            if (redeemResult.IsFaulted) {
                // Server error code 777 is reported as not enough powerups. Any other failure
                // becomes a ServerErrorReason plus a RedeemServerIssue holding the same exception.
                if (redeemResult.Exception is global::ApiCommunication.Exceptions.ApiResponseException apiResponseException
                    && apiResponseException.ErrorCode == 777) {
                    return InGameCurrencyPaymentTicket.CreateFailed(product, new NotEnoughPowerupsErrorReason()).ToOperation();
                }
                return InGameCurrencyPaymentTicket.CreateFailed(product, new ServerErrorReason(redeemResult.Exception), new RedeemServerIssue(redeemResult.Exception))
                    .ToOperation();
            }

            var rewards = GetRewards(product.RewardEvent, redeemResult.Data);
            return InGameCurrencyPaymentTicket.CreateCompleted(product, rewards)
                .ToOperation();
        }

        /// <summary>
        /// Runs the API call through Result.FromAsync. ExecuteAsync then reads the outcome from
        /// IsFaulted, Exception and Data.
        /// </summary>
        private Task<Result<ProductSaleResponse>> RedeemAsync(InGameCurrencyPaymentProduct product)
        {
            return Result<ProductSaleResponse>.FromAsync(
                () => _inGameCurrencyApi.RedeemAsync(product.ProductId, product.PurchaseContext, product.ProductContext.Export()));
        }
        
        /// <summary>
        /// Keeps the rewards listed for the product's reward event whose GroupId equals the
        /// response's RewardsGroupId. That id is set only when the response's reward enumerator
        /// runs; before then it is 0.
        /// </summary>
        private RewardModel[] GetRewards(RewardEvent rewardEvent, ProductSaleResponse productSaleResponse)
        {
            return _rewardsManager.List(rewardEvent).Where(r => r.GroupId == productSaleResponse.RewardsGroupId).ToArray();
        }
    }
}
