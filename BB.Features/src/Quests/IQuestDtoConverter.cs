/*
 * Converts a user-communication quest DTO into a QuestModel.
 */
using BB.Features.Communication.User.Dto;
using BB.Features.Quests.Models;

namespace BB.Features.Quests
{
    public interface IQuestDtoConverter
    {
        QuestModel Convert(QuestDto questDto);
    }
}
