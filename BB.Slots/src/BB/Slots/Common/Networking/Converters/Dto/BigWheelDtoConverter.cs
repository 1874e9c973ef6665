/*
 * Builds a BigWheelDto from a JSON object whose wheels sit under the keys "0", "1", "2" and so on,
 * beside flag fields, activeWheelIndexes and an optional loot_info. Only this DTO type is accepted
 * by CanConvert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BB.Features.Communication.Converters;
using BB.Features.LootInformation.Dtos;
using BB.Slots.Common.Networking.Dto.SpinResult;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class BigWheelDtoConverter : ReadOnlyJsonConverter
    {
        #region ReadOnlyJsonConverter

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);

            var wheels = new List<WheelDto>();

            int i = 0;
            // Indexes are probed in order and stop at the first gap, so {"0":…,"2":…} yields a
            // single wheel. Invariant culture keeps the keys plain ASCII digits.
            while (jsonObject.TryGetValue(i.ToString(CultureInfo.InvariantCulture), out var jsonToken))
            {
                wheels.Add(jsonToken.Value<JObject>().ToObject<WheelDto>());
                i++;
            }

            var activeWheelIndexesJsonArray = JArray.FromObject(jsonObject.Value<object>("activeWheelIndexes"));
            var lootInfo = jsonObject.Value<object>("loot_info");
            // loot_info is optional; when it is absent, the tooltip stays null.
            LootInfoTooltipDto lootInfoTooltipDto = lootInfo != null ? JObject.FromObject(lootInfo).ToObject<LootInfoTooltipDto>() : null;

            return new BigWheelDto
            {
                activeWheelIndexes = activeWheelIndexesJsonArray.ToObject<int[]>(),
                canPurchase = jsonObject.Value<bool>("canPurchase"),
                generated = jsonObject.Value<bool>("generated"),
                respin = jsonObject.Value<bool>("respin"),
                wheels = wheels.ToArray(),
                loot_info = lootInfoTooltipDto,
            };
        }
        
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(BigWheelDto);
        }

        #endregion
    }
}
