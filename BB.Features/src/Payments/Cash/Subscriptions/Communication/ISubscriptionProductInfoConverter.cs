/*
 * Declares mapping subscription product DTOs to a read-only list of product info models.
 */
using System.Collections.Generic;

namespace BB.Features.Payments.Cash.Subscriptions.Communication
{
    internal interface ISubscriptionProductInfoConverter
    {
        IReadOnlyList<SubscriptionProductInfo> Convert(IEnumerable<SubscriptionProductInfoDto> dtos);
    }
}
