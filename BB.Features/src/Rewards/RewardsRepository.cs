/*
 * Stores reward models in memory, grouped by their event in a dictionary of lists, and serves
 * lookups by event, by type or by both, plus bulk removals. Most public members first check
 * through the injected guard that they run on the game thread. Type queries go through List, which
 * flattens every event's list. Removals by predicate all funnel into one helper that scans each
 * list backward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Rewards
{
    public class RewardsRepository : IRewardsRepository
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("RewardsRepository");

        private readonly IThreadGuard _threadGuard;
        /// <summary>
        /// Keyed by reward event. A list is created on the first add for an event and stays in
        /// place, possibly empty, after its rewards are removed.
        /// </summary>
        private readonly Dictionary<RewardEvent, List<RewardModel>> _rewards = new Dictionary<RewardEvent, List<RewardModel>>();

        public RewardsRepository(IThreadGuard threadGuard)
        {
            _threadGuard = threadGuard;
        }


        public void Add(RewardModel reward)
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);
            
            // Duplicates are not rejected, so adding the same model twice stores it twice.
            if (!_rewards.TryGetValue(reward.Event, out var rewards))
            {
                rewards = new List<RewardModel>();
                _rewards[reward.Event] = rewards;
            }
            rewards.Add(reward);
            Log.InfoFormat("Reward to repository added: {0}", reward);
        }

        public IEnumerable<RewardModel> Get(RewardType rewardType)
        {
            // Filtering is deferred: the thread check inside List runs now, but matching happens
            // only when the caller enumerates.
            return List().Where(x => x.Type == rewardType);
        }
        public IEnumerable<RewardModel> Get(IEnumerable<RewardType> rewardTypes)
        {
            // rewardTypes is searched once per stored reward, so a lazy sequence passed here is
            // re-enumerated each time.
            return List().Where(x => rewardTypes.Contains(x.Type));
        }

        public IEnumerable<RewardModel> Get(RewardEvent rewardEvent)
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);
            
            if (!_rewards.TryGetValue(rewardEvent, out var list))
            {
                return Enumerable.Empty<RewardModel>();
            }
            
            // Returns the stored list itself rather than a copy, so later adds and removals for
            // this event show through it.
            return list;
        }
        
        public IEnumerable<RewardModel> Get(RewardEvent rewardEvent, RewardType rewardType)
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);
            
            if (!_rewards.TryGetValue(rewardEvent, out var list))
            {
                return Enumerable.Empty<RewardModel>();
            }
            
            return list.Where(x => x.Type == rewardType);
        }

        public IEnumerable<RewardModel> List()
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);
            
            // Flattens lazily in dictionary order, so each enumeration reads the current contents.
            return _rewards.SelectMany(x => x.Value);
        }

        public bool Remove(RewardModel reward)
        {
            // Looks only in the list for the model's own event. Returns false if that event has no
            // list or the list lacks the model, and removes at most one match.
            return _rewards.TryGetValue(reward.Event, out var rewards) && rewards.Remove(reward);
        }

        public void Remove(IEnumerable<RewardModel> reward)
        {
            // Matches by reference, so a model that is equal but a distinct instance stays stored.
            RemoveAll(x => reward.Any(r => ReferenceEquals(r, x)));
        }

        public IEnumerable<RewardModel> RemoveAll(RewardEvent rewardEvent, RewardType rewardType)
        {
            return RemoveAll(r => r.Event == rewardEvent && r.Type == rewardType);
        }

        public IEnumerable<RewardModel> RemoveAll(RewardEvent rewardEvent)
        {
            return RemoveAll(r => r.Event == rewardEvent);
        }

        public IEnumerable<RewardModel> RemoveAll(Func<RewardModel, bool> condition)
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);

            // Gathers removed models across all events in the order the helper meets them.
            List<RewardModel> removed = new List<RewardModel>();

            foreach (var rewardsList in _rewards.Values)
            {
                RemoveRewards(rewardsList, removed, condition);
            }

            return removed;
        }
        
        /// <summary>
        /// Each model goes through Add, so each one gets the thread check and a log line.
        /// </summary>
        public void Collect(IEnumerable<RewardModel> models)
        {
            foreach (var model in models)
            {
                Add(model);
            }
        }

        private static void RemoveRewards(List<RewardModel> sourceList, List<RewardModel> removedRewards, Func<RewardModel, bool> condition)
        {
            // Scans backward so that RemoveAt does not shift items still to be visited. For
            // example, with [a, b, c] where a and c match, removedRewards receives c and then a.
            for (int i = sourceList.Count - 1; i >= 0; --i)
            {
                RewardModel reward = sourceList[i];
                if (condition(reward) == false)
                {
                    continue;
                }
                removedRewards.Add(reward);
                sourceList.RemoveAt(i);
            }
        }
    }
}
