/*
 * Shape of the GameConfig JSON for a quest-complete feature; its only field, quest_data, is read
 * through DefaultInstanceInsteadOfEmptyArrayConverter.
 */
using BB.Features.Communication.Converters;
using BB.Features.Communication.User.Dto;
using Newtonsoft.Json;

namespace BB.Features.Quests.Features
{
    internal class QuestCompleteFeatureData
    {
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter), false)]
        public QuestDto quest_data;
    }
}
