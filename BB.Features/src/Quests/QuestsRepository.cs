/*
 * Stores quest models keyed by id, guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;

namespace BB.Features.Quests
{
    public class QuestsRepository : IQuestsRepository
    {
		private readonly object _questsSyncRoot = new object();

		private readonly Dictionary<string, QuestModel> _quests = new Dictionary<string, QuestModel>();
		
		public int QuestsCount => GetActiveQuests().Count();
		
		public void Add(IReadOnlyList<QuestModel> quests, bool replaceExisting)
		{
			// Without replaceExisting, the new quests merge into the stored ones. A duplicate id,
			// whether already stored or repeated in the list, keeps the last model given.
			lock (_questsSyncRoot)
			{
				if (replaceExisting)
				{
					_quests.Clear();
				}

				foreach (var quest in quests)
				{
					_quests[quest.Id] = quest;
				}
			}
		}
		
		public IEnumerable<QuestModel> GetActiveQuests()
		{
			// ToArray copies the active quests while the lock is held, so callers iterate a
			// snapshot. QuestsCount rebuilds this snapshot on every read.
			lock (_questsSyncRoot)
			{
				return _quests.Values
					.Where(q => q.IsActive())
					.ToArray();
			}
		}

		/// <summary>
		/// This is an iterator, so nothing runs until the result is enumerated. A city id of 12
		/// becomes "12" and matches a city relation whose Ids contain "12" or whose Id equals "12".
		/// </summary>
		public IEnumerable<QuestModel> GetCityActiveQuests(int cityId)
		{
			string id = cityId.ToString();

			var cityQuests = GetActiveQuestsByRelationType(QuestRelationEntityType.City)
				.Where(r => r.Relations
					.Any(q => q.Ids.Contains(id) || q.Id == id));

			foreach (var q in cityQuests)
				yield return q;
		}

		private IEnumerable<QuestModel> GetActiveQuestsByRelationType(QuestRelationEntityType type)
		{
			lock (_questsSyncRoot)
			{
				// The Where is deferred, so the filter runs over the snapshot array when the
				// result is enumerated, after the lock has been released.
				return GetActiveQuests()
					.Where(q => q.Relations.Any(r => r.Type == type));
			}
		}

	}
}
