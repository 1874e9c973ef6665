/*
 * Indexes the store's power-up balances by type once, when the provider is built, and exposes them
 * as a dictionary.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Common;
using BB.Features.Store.Tabs.PowerUps.Models;

namespace BB.Features.Store.Tabs.PowerUps
{
    public class StorePowerUpsProvider : IStorePowerUpsProvider
    {
        public StorePowerUpsProvider(IStoreBalanceRepository storeBalanceRepository)
        {
            // Sized up front to the number of balance entries.
            PowerUps = new Dictionary<PowerUpType, StorePowerUpsModel>(storeBalanceRepository.PowerUps.Length);

            foreach (StorePowerUpsModel item in storeBalanceRepository.PowerUps)
            {
                // Add throws if two entries share a type.
                PowerUps.Add(item.Type, item);
            }
        }

        public IDictionary<PowerUpType, StorePowerUpsModel> PowerUps { get; }
    }
}
