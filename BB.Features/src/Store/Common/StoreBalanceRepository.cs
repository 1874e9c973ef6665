/*
 * Holds the latest boosts and power-ups converted from a store balance response and leaves the
 * conversion to the injected converter.
 */
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.PowerUps.Models;

namespace BB.Features.Store.Common
{
    public class StoreBalanceRepository : IStoreBalanceRepository
    {
        readonly IStoreBalanceDtoConverter _storeBalanceDtoConverter;

        public StoreBalanceRepository(IStoreBalanceDtoConverter storeBalanceDtoConverter)
        {
            _storeBalanceDtoConverter = storeBalanceDtoConverter;
        }

        /// <summary>
        /// Both properties stay null until the first call, and each call replaces both arrays
        /// together.
        /// </summary>
        public void Collect(StoreBalanceDto dto)
        {
            Boosts = _storeBalanceDtoConverter.ConvertBoosts(dto);
            PowerUps = _storeBalanceDtoConverter.ConvertPowerUps(dto);
        }

        public StoreBoostModel[] Boosts { get; private set; }

        public StorePowerUpsGroupedItemsModel[] PowerUps { get; private set; }
    }
}
