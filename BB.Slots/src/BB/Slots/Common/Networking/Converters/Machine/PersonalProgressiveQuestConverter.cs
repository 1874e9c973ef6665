/*
 * Extension copying a quest DTO's goal, label and value into PersonalProgressiveQuestModel.
 * SlotCityModelConverter uses it for personal progressive V2 quests.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class PersonalProgressiveQuestConverter
    {
        public static PersonalProgressiveQuestModel ToModel(this PersonalProgressiveQuestDto dto)
        {
            return new PersonalProgressiveQuestModel
            {
                Goal = dto.goal,
                Label = dto.label,
                Value = dto.value
            };
        }
    }
}
