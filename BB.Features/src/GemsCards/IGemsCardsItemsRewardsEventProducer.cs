/*
 * Announces gems cards reward changes as long amounts.
 */
using System;

namespace BB.Features.GemsCards {
    public interface IGemsCardsItemsRewardsEventProducer {
        event Action<long> Changed;
    }
}
