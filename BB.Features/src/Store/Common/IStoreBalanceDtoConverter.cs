/*
 * Turns one StoreBalanceDto into two arrays, boost models and grouped power-up models, through
 * separate calls.
 */
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.PowerUps.Models;

namespace BB.Features.Store.Common
{
    public interface IStoreBalanceDtoConverter
    {
         StoreBoostModel[] ConvertBoosts(StoreBalanceDto dto);
         StorePowerUpsGroupedItemsModel[] ConvertPowerUps(StoreBalanceDto dto);
    }
}
