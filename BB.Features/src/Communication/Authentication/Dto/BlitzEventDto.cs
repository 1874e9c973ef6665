/*
 * Blitz event record whose whole type carries BlitzEventConverter, while single fields also name
 * their own converters: AnyToIntConverter for city_id and version, IntToEnumConverter for the
 * event type, JankyBoolConverter for sfs_aware and DefaultIfNull for mode_id.
 */
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    [JsonConverter(typeof(BlitzEventConverter))]
    public class BlitzEventDto
    {
        [JsonConverter(typeof(AnyToIntConverter))]
        public int city_id;

        public int event_id;

        [JsonConverter(typeof(IntToEnumConverter<RoomEventTypes>))]
        public RoomEventTypes blitz_event_type;

        public string icon;
        public string title;
        public bool is_silent;
        public bool is_timer_enabled;
        public int start_time;
        public int end_time;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool sfs_aware;

        public string description1;
        public string description2;

        [JsonConverter(typeof(AnyToIntConverter))]
        public int version;

        /// <summary>
        /// JsonIgnore excludes this field from Json.NET serialization; it holds a CityEvent object
        /// rather than payload data.
        /// </summary>
        [JsonIgnore]
        public CityEvent EventObject;

        /// <summary>
        /// mode_id is a non-nullable int, which Json.NET cannot fill from a JSON null by itself,
        /// hence DefaultIfNull.
        /// </summary>
        [JsonConverter(typeof(DefaultIfNull))]
        public int mode_id;

        public bool is_promo;
        public bool is_mode_section_promo;
    }
}
