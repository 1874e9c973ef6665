/*
 * Flattens a JSON array of objects into one int-to-int dictionary: [{"1":"5"},{"2":7}] gives {1:5,
 * 2:7}. Keys and values are parsed as integers, a key repeated across objects makes ToDictionary
 * throw, and a null or empty array returns null.
 */
using System;
using System.Linq;
using BB.Features.Communication.Converters;
using BB.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class ArrayToDictionaryConverter : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var array = serializer.Deserialize<JToken[]>(reader);
            if (!array.IsNullOrEmpty())
            {
                return array.SelectMany(i => i.Children<JProperty>())
                    .ToDictionary(i => int.Parse(i.Name), i => int.Parse(i.Value.ToString()));
            }

            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
