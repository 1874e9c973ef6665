/*
 * Reads an array of scatter stage DTOs from JSON that is either an array or an object keyed by
 * integers. Array elements are converted in their order, and the object form converts each value
 * and drops the keys. Any other starting token yields an empty array, and CanConvert matches only
 * ScatterDataStageDto[].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Dto.SpinResult;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class ScatterDataStagesDtoConverter : BB.Features.Communication.Converters.ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            List<ScatterDataStageDto> objects = new List<ScatterDataStageDto>();
            if (reader.TokenType == JsonToken.StartArray)
            {
                // Elements are converted with JToken.ToObject's default serializer, so settings on
                // the serializer passed in do not apply to them.
                foreach (JToken child in JArray.Load(reader)) objects.Add(child.ToObject<ScatterDataStageDto>());
            }
            else if (reader.TokenType == JsonToken.StartObject)
            {
                // Keys must parse as int or deserialization fails. For example,
                // {"0":{...},"1":{...}} gives two stages, in dictionary enumeration order rather
                // than sorted by key.
                foreach (KeyValuePair<int, JToken> keyValuePair in serializer.Deserialize<Dictionary<int, JToken>>( reader)) objects.Add(keyValuePair.Value.ToObject<ScatterDataStageDto>());
            }

            return objects.ToArray();
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(ScatterDataStageDto[]);
    }
}
