/*
 * Quest store with a count, a bulk add that takes a replace flag, and queries for active quests
 * overall or for one city id.
 */
using System.Collections.Generic;
using BB.Features.Quests.Models;

namespace BB.Features.Quests
{
    public interface IQuestsRepository
    {
        int QuestsCount { get; }

        void Add(IReadOnlyList<QuestModel> quests, bool replaceExisting);

        IEnumerable<QuestModel> GetActiveQuests();
        IEnumerable<QuestModel> GetCityActiveQuests(int cityId);
    }
}
