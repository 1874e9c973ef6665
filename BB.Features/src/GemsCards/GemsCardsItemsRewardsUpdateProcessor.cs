/*
 * Relays gem amounts: Give raises Changed with the amount. Changed starts with an empty handler,
 * so it is never null when raised.
 */
using System;

namespace BB.Features.GemsCards
{
    public class GemsCardsItemsRewardsUpdateProcessor : IGemsCardsItemsRewardsEventDispatcher, IGemsCardsItemsRewardsEventProducer
    {
      public void Give(long amount)
      {
        Changed(amount);
      }

      public event Action<long> Changed = a => { };
    }
}
