/*
 * Reads a RewardDto array from either of two JSON shapes. It first tries an array of {rewards,
 * instanceName} items. If every item has both, it copies each instanceName into its reward's
 * options, creating options when absent, and returns the rewards. Otherwise, or when that parse
 * throws, it reads the same array as plain RewardDto items, and returns null if that also fails. A
 * JSON null gives null, and writing is not supported.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Converters
{
    public class MiniGameBetPrizesConverter : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var jArray = JArray.Load(reader);
            try
            {
                var rewardsWithInstanceNames = jArray.ToObject<RewardWithInstanceName[]>();

                // if the parce is succecessful and all elements are not empty
                if (rewardsWithInstanceNames.All(a => a != null && a.rewards != null && a.instanceName != null))
                {
                    // E.g. [{"rewards":{},"instanceName":"a"}] returns one reward whose
                    // options.instanceName is "a".
                    return rewardsWithInstanceNames.Select(a =>
                    {
                        if (a.rewards.options == null)
                        {
                            a.rewards.options = new RewardOptionsDto();
                        }

                        a.rewards.options.instanceName = a.instanceName;
                        return a.rewards;
                    }).ToArray();
                }
            }
            catch (JsonSerializationException e)
            {
                
            }

            // attempt old version
            try
            {
                var rewards = jArray.ToObject<RewardDto[]>();
                reader.Skip();
                return rewards;
            }
            catch (JsonSerializationException e)
            {
                reader.Skip();
                return null;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(RewardDto[]);
        }

        private class RewardWithInstanceName
        {
            public RewardDto rewards;
            public string instanceName;
        }
    }
}
