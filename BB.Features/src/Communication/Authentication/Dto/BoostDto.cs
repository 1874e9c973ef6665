/*
 * Boost record: city id read through AnyToIntConverter, activation and expiration as longs, a type
 * id, and store and bcs visibility flags.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BoostDto
    {
        [JsonConverter(typeof(AnyToIntConverter))]
        public int city_id;

        public long date_activated;
        public long expiration;
        public int type_id;
        public bool visible_in_store;
        public bool visible_on_bcs;
    }
}
