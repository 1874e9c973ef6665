/*
 * Maintains the session's power-up counts and raises change events. Both Give overloads, Take and
 * Process wrap their changes with the validator: the collection is captured before the change and
 * validated after it, which is how negative counts get reported. Single and batch gives raise
 * StartChanging first; Take does not. Process reconciles counts with the server's power-up hash,
 * net of power-up rewards in the same response, and removes local types the hash omits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Features.User.Inventory.PowerUps
{
    public class PowerUpsUpdateProcessor :
        IPowerUpsEventDispatcher,
        IPowerUpsEventProducer,
        ICheckUpdatesResponseProcessor
    {
        private readonly GameSession _session;
        private readonly IPowerUpsValidator _validator;

        /// <summary>
        /// Arguments are type, new count and previous count; a removed type is reported with a new
        /// count of 0.
        /// </summary>
        public event Action<PowerUpType, long, long> Changed = (a, b, c) => { };
        public event Action StartChanging = () => { };
        /// <summary>
        /// Carries the claimed amounts merged per type, not the session counts.
        /// </summary>
        public event Action<IReadOnlyDictionary<PowerUpType, int>> ClaimFinished = a => { };

        public PowerUpsUpdateProcessor(GameSession session, IPowerUpsValidator validator)
        {
            _session = session;
            _validator = validator;
        }

        public void Give(PowerUpType type, long amount)
        {
            _validator.CapturePowerUpsCollection();
            
            StartChanging();
            OnPowerUpsChange(type, amount);
            
            // The string only labels the report with the path that caused the change.
            _validator.ValidatePowerUpsCollection("OneGive");
        }

        public void Give(Dictionary<PowerUpType, long> powerUps)
        {
            _validator.CapturePowerUpsCollection();
            
            StartChanging();

            foreach (var pair in powerUps)
            {
                var type = pair.Key;
                var amount = pair.Value;
                OnPowerUpsChange(type, amount);
            }
            
            _validator.ValidatePowerUpsCollection("ManyGive");
        }
        
        public void Take(PowerUpType type, long amount)
        {
            _validator.CapturePowerUpsCollection();
            
            OnPowerUpsChange(type, -amount);
            _validator.ValidatePowerUpsCollection("Take");
        }

        public void StartChanges()
        {
            StartChanging();
        }
        
        public void DispatchClaimFinished(RewardModel[] claimedRewards)
        {
            ClaimFinished(GetMergedPowerUps(claimedRewards));
        }
        
        public void Process(CheckUpdatesResponse response)
        {
            var powerupsHash = response.powerupsHash;

            // An empty or missing hash is skipped entirely, so it never clears local power-ups.
            if (!powerupsHash.IsNullOrEmpty())
            {
                _validator.CapturePowerUpsCollection();
                
                var gameInfoPowerUps = _session.GameInfo.PowerUps;
                // Only non-null power-up rewards are kept; their amounts are subtracted per item
                // id below.
                var powerupRewards = ((IDataEnumerator<RewardDto>)response).Enumerate().Where(x => x != null && x.type_id == RewardType.Powerups).ToList();
                
                foreach (var powerupData in powerupsHash)
                {
                    if (!gameInfoPowerUps.TryGetValue((PowerUpType)powerupData.Key, out var currentValue) ||
                        currentValue != powerupData.Value)
                    {
                        // A type missing locally counts as 0. For example, a hash value of 10,
                        // local 4 and rewards of 3 for that id give an update of 3, leaving 7
                        // locally.
                        var update = powerupData.Value - currentValue;
                        var rewards = powerupRewards.Where(r => r.item_id == powerupData.Key).Sum(r => r.amount);
                        update -= rewards;
                        OnPowerUpsChange((PowerUpType) powerupData.Key, update);
                    }
                }

                // remove powerups, which are in the GameInfo, but aren't in the hash
                var deletedPowerUps = gameInfoPowerUps
                    .Where(gameInfoPowerUp => powerupsHash.All(hashPowerup => hashPowerup.Key != (int) gameInfoPowerUp.Key))
                    .ToList();
                // The list is built first because removing entries while enumerating the
                // dictionary would throw.
                foreach (var deletedPowerUp in deletedPowerUps)
                {
                    OnPowerUpsDeleted(deletedPowerUp.Key, deletedPowerUp.Value);
                }
                
                _validator.ValidatePowerUpsCollection("CheckUpdate", powerupsHash, powerupRewards);
            }
        }

        private void OnPowerUpsDeleted(PowerUpType type, long previous)
        {
            // GenericIcon is never removed or changed, because the validator reports it and
            // returns false.
            if (!_validator.ValidatePowerUpType(type))
            {
                return;
            }
            
            _session.GameInfo.PowerUps.Remove(type);
            Changed(type, 0, previous);
        }

        private void OnPowerUpsChange(PowerUpType type, long amount)
        {
            if (!_validator.ValidatePowerUpType(type))
            {
                return;
            }

            var powerUps = _session.GameInfo.PowerUps;
            var gotSomething = powerUps.TryGetValue(type, out var previous);
            var next = previous + amount;

            // The entry is written even when amount is 0, so a zero give for an unknown type adds
            // it with count 0 and raises no event.
            powerUps[type] = next;
            
            if (amount != 0)
            {
                Changed(type, next, previous);
            }
        }

        /// <summary>
        /// Sums amounts per ItemId cast to a power-up type, truncating each to int; for example,
        /// two rewards of one type with amounts 2 and 3 give 5.
        /// </summary>
        private static IReadOnlyDictionary<PowerUpType, int> GetMergedPowerUps(RewardModel[] powerUpsRewards)
        {
            var claimedPowerUps = new Dictionary<PowerUpType, int>();

            foreach (var reward in powerUpsRewards)
            {
                var type = (PowerUpType) reward.ItemId;

                if (!claimedPowerUps.ContainsKey(type))
                {
                    claimedPowerUps.Add(type, (int) reward.Amount);
                }
                else
                {
                    claimedPowerUps[type] += (int) reward.Amount;
                }
            }

            return claimedPowerUps;
        }
    }
}
