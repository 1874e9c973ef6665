/*
 * Daily slots data: features, spin counts, retention date and day, free and paid multipliers, and
 * a maintenance flag. Callers iterate features through the enumerator interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SlotsDailyDto : IDataEnumerator<FeatureDto>
    {
        public FeatureDto[] features;
        public int free_spins;
        public int elite_spin;
        public long retention_last_date;
        public int retention_day;
        public float free_multiplier;
        public float paid_multiplier;
        public bool is_maintenance;
        /// <summary>
        /// Returns the features array, or an empty sequence when it is null, so callers can loop
        /// without a null check.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FeatureDto> Enumerate()
        {
            return this.features ?? Enumerable.Empty<FeatureDto>();
        }
    }
}
