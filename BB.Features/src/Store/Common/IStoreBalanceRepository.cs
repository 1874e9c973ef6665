/*
 * Exposes the boost and grouped power-up arrays read-only. Collect takes a StoreBalanceDto, the
 * same input that IStoreBalanceDtoConverter works from.
 */
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.PowerUps.Models;

namespace BB.Features.Store.Common
{
    public interface IStoreBalanceRepository
    {
        StoreBoostModel[] Boosts { get; }
        StorePowerUpsGroupedItemsModel[] PowerUps { get; }

        void Collect(StoreBalanceDto dto);
    }
}
