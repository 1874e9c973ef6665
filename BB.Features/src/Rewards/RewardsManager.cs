/*
 * Claims stored rewards. Each ClaimAll overload fetches matching rewards from the repository,
 * removes them, dispatches them and then calls ClaimFinished on the dispatcher with the batch.
 * Per-reward claiming removes first and dispatches only when the repository reports the removal
 * succeeded. The List overloads only read from the repository and never remove or dispatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using XLog;

namespace BB.Features.Rewards
{
    public class RewardsManager : IRewardsManager
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RewardsManager));

        private readonly IRewardsRepository _repository;
        private readonly IRewardsDispatcher _rewardsDispatcher;

        public RewardsManager(IRewardsRepository repository, IRewardsDispatcher rewardsDispatcher)
        {
            _rewardsDispatcher = rewardsDispatcher;
            _repository = repository;
        }

        public IEnumerable<RewardModel> ClaimAll(RewardType type)
        {
            Log.Trace($"Claiming all rewards of type {type}");

            // ToArray snapshots the query before any reward is removed, so removals during
            // claiming cannot alter the sequence being walked.
            var rewards = _repository.Get(type).ToArray();

            return ClaimRewards(rewards);
        }

        public IEnumerable<RewardModel> ClaimAll(RewardType[] types)
        {
            Log.Trace("Claiming all rewards of types " + string.Join(",", types));

            var rewards = _repository.Get(types).ToArray();

            return ClaimRewards(rewards);
        }

        public IEnumerable<RewardModel> ClaimAll(RewardEvent[] rewardEvents)
        {
            // Rewards for all events are gathered first and claimed as one batch with a single
            // ClaimFinished call. The list is not deduplicated, so a reward returned for two
            // events is passed twice and is dispatched again only if Remove accepts it a second
            // time.
            var rewards = new List<RewardModel>();

            foreach (var ev in rewardEvents)
            {
                rewards.AddRange(_repository.Get(ev));
            }

            return ClaimRewards(rewards);
        }

        public IEnumerable<RewardModel> ClaimAll(RewardEvent rewardEvent)
        {
            Log.Trace($"Claiming all rewards by event {rewardEvent}");

            var rewards = _repository.Get(rewardEvent).ToArray();

            return ClaimRewards(rewards);
        }

        public IEnumerable<RewardModel> ClaimAll(RewardEvent[] rewardEvents, RewardType type, RewardCollectedDispatchingMode dispatchingMode)
        {
            IEnumerable<RewardModel> rewards = new List<RewardModel>();

            for (var i = 0; i < rewardEvents.Length; i++)
            {
                // ClaimAll runs inside the loop, so each event's rewards are claimed and its
                // ClaimFinished is sent right away; Concat only chains lists that are already
                // built. An empty array returns an empty list and dispatches nothing.
                rewards = rewards.Concat(ClaimAll(rewardEvents[i], type, dispatchingMode));
            }

            return rewards;
        }

        public IEnumerable<RewardModel> ClaimAll(RewardEvent rewardEvent, RewardType type, RewardCollectedDispatchingMode dispatchingMode)
        {
            Log.Trace($"Claiming all rewards by event {rewardEvent} of type {type} and mode {dispatchingMode}");

            var rewards = _repository.Get(rewardEvent, type).ToList();
            switch (dispatchingMode)
            {
                case RewardCollectedDispatchingMode.ForEach:
                    // The result of ClaimRewardsInternal is not used, so the return value and
                    // ClaimFinished carry every fetched reward, including any whose Remove
                    // returned false.
                    ClaimRewardsInternal(rewards, false);
                    break;
                case RewardCollectedDispatchingMode.ForType:
                    // Removes the whole batch in one call and sends one dispatch with the summed
                    // Amount. For example, amounts 5, 10 and 20 give Dispatch(type, 35), and an
                    // empty batch dispatches 0.
                    _repository.Remove(rewards);
                    _rewardsDispatcher.Dispatch(type, rewards.Sum(x => x.Amount));
                    break;
                default:
                    // An unknown mode throws before ClaimFinished is sent, leaving the fetched
                    // rewards unremoved.
                    throw new ArgumentOutOfRangeException(nameof(dispatchingMode), dispatchingMode, null);
            }

            _rewardsDispatcher.ClaimFinished(rewards);

            return rewards;
        }

        public IEnumerable<RewardModel> ClaimRewards(IEnumerable<RewardModel> rewards)
        {
            // Only rewards whose removal succeeded are returned and passed to ClaimFinished, which
            // runs after every individual dispatch.
            var claimedRewards = ClaimRewardsInternal(rewards, true).ToArray();

            _rewardsDispatcher.ClaimFinished(claimedRewards);

            return claimedRewards;
        }

        public IEnumerable<RewardModel> List(RewardEvent rewardEvent)
        {
            return _repository.Get(rewardEvent);
        }

        public IEnumerable<RewardModel> List(RewardType rewardType)
        {
            return _repository.Get(rewardType);
        }

        public IEnumerable<RewardModel> List()
        {
            return _repository.List();
        }

        public IEnumerable<RewardModel> List(long[] ids)
        {
            // The filter is deferred until the result is enumerated, and each reward's Id is
            // searched linearly in ids.
            return _repository.List().Where(x => ids.Contains(x.Id));
        }

        private IEnumerable<RewardModel> ClaimRewardsInternal(IEnumerable<RewardModel> rewards, bool useLog)
        {
            // The Where predicate removes and dispatches, so ToArray forces it to run exactly once
            // per reward; without it, each enumeration would repeat those side effects.
            return rewards.Where(r => ClaimInternal(r, useLog)).ToArray();
        }

        private bool ClaimInternal(RewardModel reward, bool useLog)
        {
            if (useLog)
            {
                Log.Trace($"Claiming reward: {reward}");
            }

            // Dispatching only after a successful Remove keeps a reward that is already gone from
            // being dispatched again.
            if (_repository.Remove(reward))
            {
                if (useLog)
                {
                    Log.Trace("Reward successfully claimed");
                }

                _rewardsDispatcher.Dispatch(reward);

                return true;
            }

            if (useLog)
            {
                Log.Trace("Reward wasn't claimed.");
            }

            return false;
        }
    }
}
