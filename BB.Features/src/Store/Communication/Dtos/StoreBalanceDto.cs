/*
 * Boosts plus flat and grouped power-ups. Timestamp arrives from the enclosing response and
 * anchors the boost expiry conversion.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreBalanceDto : INeedTimestamp
    {
        public StoreBoostDto[] boosts;
        public StorePowerUpDto[] power_ups;
        public StorePowerUpsGroupedItemsDto[] grouped_power_ups;
        
        public DateTime Timestamp { get; set; }
    }
}
