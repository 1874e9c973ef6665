/*
 * Central holder of meta challenge runtime state. Balance, progress, current round and final
 * rewards each sit in an ObservableObject, and the public events forward subscriptions straight to
 * each observable's ValueChanged. Point changes go through the featured-dock badge counter for the
 * challenge and then update the balance, while round data arrives through the Update methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.Features.Models.Rewards;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Features.MetaChallenge.Common
{
    /// <summary> Manages data updates and provides interfaces to series of events </summary>
    internal class MetaChallengeUpdateProcessor : 
        IMetaChallengeEventDispatcher,
        IMetaChallengeEventProducer,
        IMetaChallengeDataUpdater
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        /// <summary>
        /// It starts with an empty handler, so it can be raised without a null check. It receives
        /// the previous and the new point totals.
        /// </summary>
        public event Action<int, int> Changed = (_, _) => {};

        /// <summary>
        /// Adding or removing a handler here subscribes it directly to the observable, so this
        /// class keeps no handler list of its own.
        /// </summary>
        public event Action<int> BalanceChanged { add => _balance.ValueChanged += value; remove => _balance.ValueChanged -= value; }
        public event Action<int> ProgressChanged { add => _progress.ValueChanged += value; remove => _progress.ValueChanged -= value; }
        public event Action<MetaChallengeRoundModel> RoundCompleted { add => _currentRoundInfo.ValueChanged += value; remove => _currentRoundInfo.ValueChanged -= value; }
        public event Action<IReadOnlyList<RewardModel>> EventCompleted { add => _finalRewards.ValueChanged += value; remove => _finalRewards.ValueChanged -= value; }
        
        /// <summary>
        /// The observables start at 0 or null, so listeners see real values only after the first
        /// update.
        /// </summary>
        private readonly ObservableObject<int> _balance = new (default, null);
        private readonly ObservableObject<int> _progress = new (default, null);
        private readonly ObservableObject<MetaChallengeRoundModel> _currentRoundInfo = new (null, null);
        private readonly ObservableObject<IReadOnlyList<RewardModel>> _finalRewards = new (null, null);

        public MetaChallengeUpdateProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }
        
        public void GivePoints(int metaChallengeId, int amount)
        {
            ChangePointsAmount(metaChallengeId, amount, 
                validDataCondition: (previous, current) => current < previous);
        }

        /// <summary>
        /// The amount is negated before the shared path, so TakePoints(id, 4) moves the counter by
        /// -4.
        /// </summary>
        public void TakePoints(int metaChallengeId, int amount)
        {
            ChangePointsAmount(metaChallengeId, -amount,
                validDataCondition: (previous, current) => current > previous);
        }

        /// <summary>
        /// Nothing happens, and no event fires, when the repository holds no counter for this
        /// challenge. The stored counter is clamped at zero, but Changed and the balance get the
        /// unclamped sum. For example, counter 3 with TakePoints 5 stores 0, raises Changed(3, -2)
        /// and sets the balance to -2.
        /// </summary>
        public void ChangePointsAmount(int metaChallengeId, int amount, Func<int, int, bool> validDataCondition)
        {
            if (_featuredDocksBadgeDataRepository.TryGetCounter(ItemType.MetaChallenge, metaChallengeId, out var current))
            {
                var currentPoints = current;
                var updatedPoints = currentPoints + amount;
                
                validDataCondition(currentPoints, updatedPoints);
    
                _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.MetaChallenge, metaChallengeId, Math.Max(updatedPoints, 0));
                
                Changed(currentPoints, updatedPoints);
                
                _balance.Value = updatedPoints;
            }
        }

        /// <summary>
        /// Overwrites progress and balance from round data and leaves the badge counter alone,
        /// unlike ChangePointsAmount.
        /// </summary>
        public void UpdateCurrentRound(int progress, int balance)
        {
            _progress.Value = progress;
            _balance.Value = balance;
        }

        /// <summary>
        /// The model goes into the current-round observable, so RoundCompleted subscribers receive
        /// it.
        /// </summary>
        public void UpdateNextRound(MetaChallengeRoundModel roundModel)
        {
            _currentRoundInfo.Value = roundModel;
        }

        /// <summary>
        /// Setting the final rewards is what raises EventCompleted.
        /// </summary>
        public void UpdateFinalRewards(IReadOnlyList<RewardModel> finalRewards)
        {
            _finalRewards.Value = finalRewards;
        }

        [Conditional("DEV_BUILD")]
        private static void ThrowInvalidPassedPointsException(int currentAmount, int passedAmount) => throw new InvalidDataException(
            $"The passed amount of metachallange points is invalid:  current: {currentAmount}, passed: {passedAmount}");
    }
}
