/*
 * Holds the bingo map sections keyed by section id and rebuilds them once per account during
 * user-settings initialization. While the facelift feature is active the dictionary stays empty.
 * Otherwise it is built from the account's bingo section list through MapUtils.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Facelift;
using BB.Features.User.Inventory;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Map
{
    public class BingoMapSectionsRepository : IBingoMapSectionsRepository, IUserSettingsInitializer
    {
        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        public IReadOnlyDictionary<int, MapSectionModel> BingoSections { get; private set; }

        private readonly IFaceliftSettings _faceliftSettings;

        public BingoMapSectionsRepository(IFaceliftSettings faceliftSettings)
        {
            _faceliftSettings = faceliftSettings;
        }

        public void Initialize(AccountDto account)
        {
            if (_faceliftSettings.IsFeatureActive)
            {
                BingoSections = new Dictionary<int, MapSectionModel>();

                return;
            }

            // If two sections share an id, the later one wins, because MapUtils overwrites entries
            // by key.
            BingoSections = MapUtils.ToDictionary(account.game.map.bingo_sections);
        }
    }

    public class MapSectionModel
    {
        public string Asset { get; }
        public int Order { get; }
        public MapSectionModel(string asset, int order)
        {
            Asset = asset;
            Order = order;
        }
    }
}
