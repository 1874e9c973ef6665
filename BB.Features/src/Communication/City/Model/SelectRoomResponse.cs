/*
 * Server response to selecting a room. It exposes the response's parts to consumers through
 * several IDataEnumerator interfaces, each turning a possibly null field into a sequence. City
 * events, boosts and the woo module come from the nested city_modules object and are tagged with
 * city_id where needed. Only the FeatureDto enumerator is public. The rest are explicit interface
 * implementations, reachable only through the interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.CityEvents;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.City.Model
{
    public class SelectRoomResponse :
        IDataEnumerator<SelectedCityEventsGroup>,
        IDataEnumerator<FeatureDto>,
        IDataEnumerator<RewardDto>,
        IDataEnumerator<BoostDto>,
        IDataEnumerator<WooDto>,
        IDataEnumerator<ChefExternalTipDto>
    {
        public string room_name;
        public int city_id;
        public RewardDto[] free_round;
        public FeatureDto[] features;
        public CityModuleDto city_modules;
        public bool newSegment;
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool enable_V2_round_protocol;

        public int actual_city;
        public int new_city;
        public int old_city;
        public string friend_id;
        public string accessToken;
        public string gameType;
        public string matchingUrl;

        /// <summary>
        /// Looks up blitz events by city_id as a string, so city 5 uses key "5". A missing module,
        /// dictionary or key gives an empty array. It always yields exactly one group, holding one
        /// entry for this city.
        /// </summary>
        IEnumerable<SelectedCityEventsGroup> IDataEnumerator<SelectedCityEventsGroup>.Enumerate()
        {
            if (city_modules?.blitz_events == null ||
                !city_modules.blitz_events.TryGetValue(city_id.ToString(), out var events))
            {
                events = new BlitzEventDto[0];
            }

            var group = new SelectedCityEventsGroup();
            group.Group[city_id] = events;

            yield return group;
        }

        public IEnumerable<FeatureDto> Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
        /// <summary>
        /// A null city_modules, chef or tips list gives an empty sequence.
        /// </summary>
        IEnumerable<ChefExternalTipDto> IDataEnumerator<ChefExternalTipDto>.Enumerate() =>
            city_modules?.chef?.tips ?? Enumerable.Empty<ChefExternalTipDto>();

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => free_round ?? Enumerable.Empty<RewardDto>();

        /// <summary>
        /// Only enabled boosts are kept. Each dictionary key becomes type_id, paired with this
        /// response's city_id. With city_id 3 and boosts {"a": enabled, "b": disabled}, the result
        /// is one BoostDto (3, "a"). The Where and Select run lazily, when the result is
        /// enumerated.
        /// </summary>
        IEnumerable<BoostDto> IDataEnumerator<BoostDto>.Enumerate()
        {
            if (city_modules?.boosts != null)
            {
                return city_modules.boosts
                    .Where(kvp => kvp.Value.enabled)
                    .Select((kvp) => new BoostDto {city_id = city_id, type_id = kvp.Key});
            }

            return Enumerable.Empty<BoostDto>();
        }

        /// <summary>
        /// Yields one element whenever city_modules exists, even if woo itself is null. The
        /// sequence is empty only when city_modules is null.
        /// </summary>
        IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
        {
            if (city_modules != null)
            {
                return new[] {city_modules.woo};
            }

            return Enumerable.Empty<WooDto>();
        }
    }
}
