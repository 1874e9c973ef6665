/*
 * Builds a MiniGameMachineLayoutDto by splicing the reader's current raw value into {"layout":...}
 * and deserializing that through LayoutInternal. A string token is inserted without quotes. So a
 * string whose content is an encoded object is parsed as the layout itself.
 */
using System;
using BB.Features.Communication.Authentication.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    internal class MachineLayoutConverter : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return JsonConvert
                .DeserializeObject<LayoutInternal>($"{{\"layout\":{reader.Value}}}")
                .layout;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
        
        
        /// <summary>
        /// A wrapper type so the spliced text can be read as the value of a named field.
        /// </summary>
        private sealed class LayoutInternal
        {
            public MiniGameMachineLayoutDto layout;
        }
    }
}
