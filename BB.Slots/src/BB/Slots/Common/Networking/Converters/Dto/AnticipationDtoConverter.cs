/*
 * Reads a JSON object whose integer keys each map to an array of objects, and builds one
 * AnticipationDto per key. Any element carrying slowReel, playSound or delay sets that field on
 * the shared dto, and each element with symbolType adds an AnticipationSymbolDto. Input that is
 * not an object is skipped and yields an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class AnticipationDtoConverter : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Skip consumes the whole unexpected value, so the reader is left after it and the
                // caller's parsing can continue.
                reader.Skip();
                return new Dictionary<int, AnticipationDto>(0);
            }

            var items = serializer.Deserialize<Dictionary<int, JToken>>(reader);
            var res = new Dictionary<int, AnticipationDto>();
            foreach (var item in items)
            {
                var anticipation = new AnticipationDto();
                var list = new List<AnticipationSymbolDto>();
                // The cast throws if a key's value is not an array. Scalar fields from later
                // elements overwrite earlier ones: delay 100 then delay 200 leaves 200.
                foreach (JObject symItem in (JArray)item.Value)
                {
                    foreach (var value in symItem)
                    {
                        switch (value.Key)
                        {
                            case "slowReel":
                                anticipation.slowReel = value.Value.Value<int>();
                                break;
                            case "playSound":
                                anticipation.playSound = value.Value.Value<string>();
                                break;
                            case "delay":
                                anticipation.delay = value.Value.Value<int>();
                                break;
                            case "symbolType":
                                var newItem = new AnticipationSymbolDto
                                {
                                    symbolType = value.Value.Value<string>(),
                                    animate = symItem["animate"].Value<string>()
                                };
                                list.Add(newItem);
                                break;
                        }
                    }

                    // This runs after every element, so the final array holds the symbols of all
                    // elements; for an empty array, symbols is never assigned.
                    anticipation.symbols = list.ToArray();
                }

                res.Add(item.Key, anticipation);
            }

            return res;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
