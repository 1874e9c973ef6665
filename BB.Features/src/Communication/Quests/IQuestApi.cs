/*
 * Checks for quest updates and returns them asynchronously.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Quests.Model;

namespace BB.Features.Communication.Quests
{
    public interface IQuestApi
    {
        Task<QuestUpdatesResponse> CheckUpdatesAsync();
    }
}
