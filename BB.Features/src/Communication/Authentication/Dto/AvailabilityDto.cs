/*
 * Status string and two unlock thresholds; Json.NET cannot put a JSON null into a non-nullable
 * long or int by itself, so both thresholds go through DefaultIfNull.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class AvailabilityDto
    {
        public string status;
        [JsonConverter(typeof(DefaultIfNull))] public long minUserLevel;
        [JsonConverter(typeof(DefaultIfNull))] public int unlockAtCityId;

    }
}
