/*
 * One component entry: id, type id, name, optional forced_visible and the data payload, which is
 * read through NullInsteadOfUnxpectedArrayConverter.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.FeaturedSystem.Dto
{
    public class ComponentDto
    {
        [JsonConverter(typeof(DefaultIfNull))]
        public ulong feature_component_id;

        public int feature_component_type_id;

        public string name;
        
        public int? forced_visible;

        [JsonConverter(typeof(NullInsteadOfUnxpectedArrayConverter))]
        public ComponentDataDto data;
    }
}
