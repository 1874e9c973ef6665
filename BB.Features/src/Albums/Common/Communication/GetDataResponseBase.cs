/*
 * Album payload shared by the own-album and friend-album responses, with features enumerated as
 * empty when null. IsTradingEnabled reads album.inflow.trading.enabled directly, so it requires
 * both inflow and trading to be present.
 */
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

using System.Collections.Generic;
using System.Linq;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public abstract class GetDataResponseBase : IDataEnumerator<FeatureDto>
    {
        public Album album;

        public bool is_maintenance;
        public FeatureDto[] features;

        public IEnumerable<FeatureDto> Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }
    }

    public static class GetDataResponseExtensions
    {
        public static bool IsTradingEnabled(this Album album)
        {
            return album.inflow.trading.enabled;
        }
    }
}
