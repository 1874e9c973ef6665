/*
 * Power-up inventory dispatcher and producer. Power-ups are given one type at a time or as a
 * type-to-amount dictionary, and taken; a batch of changes can be flagged as starting, and a claim
 * is reported as finished with its RewardModel array. Listeners see per-type changes, the
 * change-start signal and a claim summary.
 */
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using System.Collections.Generic;

namespace BB.Features.User.Inventory.PowerUps
{
    public interface IPowerUpsEventDispatcher
    {
        void Give(PowerUpType type, long amount);

        void Give(Dictionary<PowerUpType, long> powerUps);

        /// <summary>
        /// A fired power-up takes one (the bingo round's power-up controller passes no amount).
        /// </summary>
        void Take(PowerUpType type, long amount = 1);
        
        void StartChanges();

        void DispatchClaimFinished(RewardModel[] claimedRewards);
    }

    public interface IPowerUpsEventProducer
    {
        #region Public Events

        /// <summary>
        /// Changed carries a PowerUpType and two long values.
        /// </summary>
        event System.Action<PowerUpType, long, long> Changed;

        event System.Action StartChanging;

        /// <summary>
        /// The claim summary holds int counts keyed by type, whereas DispatchClaimFinished receives
        /// RewardModel objects.
        /// </summary>
        event System.Action<IReadOnlyDictionary<PowerUpType, int>> ClaimFinished;

        #endregion
    }
}
