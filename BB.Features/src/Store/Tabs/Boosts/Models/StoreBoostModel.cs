/*
 * Immutable store-side record of one boost, either in a specific city or global when CityId is 0.
 * Expiry is checked against Time.Now, and a numeric id is derived from type and city.
 */
using System;
using BB.Features.Boosts.Models;

namespace BB.Features.Store.Tabs.Boosts.Models
{
    public class StoreBoostModel
    {
        public readonly int CityId;
        public readonly BoostType Type;
        public readonly string Name;
        public readonly DateTime Expiration;
        public readonly long OriginExpirationTimestamp;
        public readonly string CityName;
        public readonly int UniqueId;
        public readonly BoostTooltipDataModel BoostTooltipData;

        public StoreBoostModel(int cityId, DateTime expiration, long originExpirationTimestamp, BoostType type, string name,
            string cityName, BoostTooltipDataModel boostTooltipData)
        {
            CityId = cityId;
            Expiration = expiration;
            OriginExpirationTimestamp = originExpirationTimestamp;
            Type = type;
            Name = name;
            CityName = cityName;
            UniqueId = GetUniqueId(Type, CityId);
            BoostTooltipData = boostTooltipData;
        }

        public bool IsGlobal => CityId == 0;

        public bool IsActive => !Expired;

        /// <summary>
        /// Expiry is inclusive: at exactly Expiration the boost counts as expired, and IsActive is
        /// simply the negation.
        /// </summary>
        public bool Expired => Time.Now >= Expiration;

        private static int GetUniqueId(BoostType type, int cityId)
        {
            // Multiplication binds tighter than XOR. For example, type value 2 and city 5 give 794
            // ^ 5 = 799.
            return (int)type * 397 ^ cityId;
        }
    }
}
