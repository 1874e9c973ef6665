/*
 * Holds a long star total and a dictionary of StarsProgressDto keyed by int, the dictionary read
 * through DefaultInstanceInsteadOfEmptyArrayConverter.
 */
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CityStarsDto
    {
        public long total_amount;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<int, StarsProgressDto> cities;
    }
}
