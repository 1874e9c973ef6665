/*
 * Enable flag read through JankyBoolConverter, plus nested second chance data.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SecondChanceDto
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool second_chance_enabled;
        public SecondChanceData second_chance_data;
    }
}
