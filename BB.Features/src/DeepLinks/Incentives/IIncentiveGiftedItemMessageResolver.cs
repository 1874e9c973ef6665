/*
 * Declares message lookups: an error text for a single delivered incentive, and one delivered text
 * for a read-only collection of them.
 */
using System.Collections.Generic;

using BB.Features.DeepLinks.Incentives.Models;

namespace BB.Features.DeepLinks.Incentives
{
    public interface IIncentiveGiftedItemMessageResolver
    {
        string GetGiftedItemErrorMessage(DeliveredIncentiveModel incentive);

        string GetDeliveredMessage(IReadOnlyCollection<DeliveredIncentiveModel> incentive);
    }
}
