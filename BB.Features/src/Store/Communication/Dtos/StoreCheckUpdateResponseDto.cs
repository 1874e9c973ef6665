/*
 * Store update response with store data, tile lines, balance, a preloader and features. It exposes
 * features through IDataEnumerator and forwards its Timestamp into the nested balance, which is
 * the value the converter later uses for boost expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreCheckUpdateResponseDto : IDataEnumerator<FeatureDto>, INeedTimestamp
    {
        DateTime _timestamp;

        public StoreDto store;

        public TileLineDto[] tile_lines;

        public StoreBalanceDto store_balance;

        public FeatureDto preloader;
        
        public FeatureDto[] features;

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            // A null features array is enumerated as an empty sequence.
            return features ?? Enumerable.Empty<FeatureDto>();
        }

        public DateTime Timestamp
        {
            get => _timestamp;
            set
            {
                if (store_balance != null)
                {
                    store_balance.Timestamp = value;
                }

                _timestamp = value;
            }
        }
    }
}
