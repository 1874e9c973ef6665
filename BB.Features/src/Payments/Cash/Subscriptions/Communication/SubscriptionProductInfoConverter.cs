/*
 * Turns server DTOs into subscription product models, dropping and logging any entry that fails
 * validation instead of failing the whole list. A null input is logged and yields an empty array.
 */
using System;
using System.Collections.Generic;
using XLog;

namespace BB.Features.Payments.Cash.Subscriptions.Communication
{

    class SubscriptionProductInfoConverter : ISubscriptionProductInfoConverter
    {
        static readonly Logger Log = XLog.LogManager.Default.GetLogger(nameof(SubscriptionProductInfoConverter), BB.Logging.LogCategory.ClientServerContracts);

        public IReadOnlyList<SubscriptionProductInfo> Convert(IEnumerable<SubscriptionProductInfoDto> dtos)
        {
            if (dtos == null)
            {
                Log.Error(
                    $"Received invalid list with subscription product info. This subscription dto will be skipped. Dto is null.");
                return new SubscriptionProductInfo[0];
            }
            var list = new List<SubscriptionProductInfo>();

            foreach(var dto in dtos)
            {
                // Only valid entries are added, so the result can be shorter than the input, or
                // even empty.
                if(TryConvert(dto, out var info))
                {
                    list.Add(info);
                }
            }

            return list;
        }

        /// <summary>
        /// An entry is invalid when its product id is null or empty, or when its period is zero or
        /// negative.
        /// </summary>
        private static bool IsInvalid(SubscriptionProductInfoDto dto)
        {
            return string.IsNullOrEmpty(dto.productId) || dto.periodSec <= 0;
        }

        private static bool TryConvert(SubscriptionProductInfoDto dto, out SubscriptionProductInfo model)
        {
            if (IsInvalid(dto))
            {
                Log.Error($"Received invalid subscription product info. This subscription dto will be skipped. Dto: {dto.productId}; periodSec: {dto.periodSec}.");
                model = null;
                return false;
            }

            // Example: periodSec 2592000 becomes a TimeSpan of 30 days; periodSec 0 was already
            // rejected above.
            model = new SubscriptionProductInfo(dto.productId, TimeSpan.FromSeconds(dto.periodSec));
            return true;
        }
    }
}
