/*
 * Detects power-up counts that turn negative and reports them through the error handler.
 * CapturePowerUpsCollection snapshots the session counts. A later ValidatePowerUpsCollection
 * compares current counts with that snapshot, reports each type that crossed from non-negative to
 * negative, and clears the snapshot, so each validation needs its own capture first.
 * ValidatePowerUpType separately rejects the generic icon type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Features.User.Inventory.PowerUps
{
    internal class PowerUpsValidator : IPowerUpsValidator
    {
        private readonly GameSession _session;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Types already reported stay here for the validator's lifetime, so each type triggers at
        /// most one negative report.
        /// </summary>
        private readonly List<PowerUpType> _reportedNegativePowerUps;
        /// <summary>
        /// Snapshot of counts taken by CapturePowerUpsCollection; it is empty between a validation
        /// and the next capture.
        /// </summary>
        private Dictionary<PowerUpType, long> _capturedCollection;

        public PowerUpsValidator(GameSession session, IErrorHandler errorHandler)
        {
            _session = session;
            _errorHandler = errorHandler;
            _reportedNegativePowerUps = new List<PowerUpType>();
            _capturedCollection = new Dictionary<PowerUpType, long>();
        }

        public bool ValidatePowerUpType(PowerUpType type)
        {
            // GenericIcon is refused: a report with the user id and all current counts is sent and
            // false is returned, so callers skip the change.
            if (type == PowerUpType.GenericIcon)
            {
                var newLine = StringConstants.NewLine;
                var reportMessage = "Attempt to operate a generic power up!" + newLine +
                                    "User Id: " + _session.UserProfile.UserId + newLine +
                                    "All powerups info:" + newLine +
                                    string.Join(newLine, _session.GameInfo.PowerUps.Select(p => $"{p.Key}: {p.Value}"));

                _errorHandler.Handle(new ReportableError(30100, reportMessage));
                return false;
            }
            else return true;
        }

        public void CapturePowerUpsCollection()
        {
            _capturedCollection.Clear();
            // A copied dictionary, so later edits to the session counts do not alter the snapshot.
            _capturedCollection = _session.GameInfo.PowerUps.ToDictionary(p => p.Key, p => p.Value);
        }

        public void ValidatePowerUpsCollection(string updateIndicator)
        {
            ValidatePowerUpsCollectionInternal(updateIndicator, (kvp, previousAmount) =>
                $"{kvp.Key}: was {previousAmount}, now {kvp.Value}");
        }

        /// <summary>
        /// Check-updates variant: each line also shows the hash value and the summed reward amount
        /// for that type, with 0 where either is absent.
        /// </summary>
        public void ValidatePowerUpsCollection(
            string updateIndicator,
            Dictionary<int, int> powerupsHash,
            List<RewardDto> powerupRewards)
        {
            ValidatePowerUpsCollectionInternal(updateIndicator, (kvp, previousAmount) =>
            {
                var powerUpType = (int)kvp.Key;
                var amount = powerupRewards.Where(x => x.item_id == powerUpType).Sum(r => r.amount);
                powerupsHash.TryGetValue(powerUpType, out var hashAmount);
                
                return $"{kvp.Key}: was {previousAmount}, hash {hashAmount}, rewards {amount}, now {kvp.Value}";
            });
        }
        
        private void ValidatePowerUpsCollectionInternal(
            string updateIndicator,
            Func<KeyValuePair<PowerUpType, long>, long, string> getInfoFunc)
        {
            var allPowerupsChange = new List<string>();
            var negativePowerUps = new List<PowerUpType>();
            
            foreach (var kvp in _session.GameInfo.PowerUps)
            {
                // A type missing from the snapshot is treated as 0, so a new type that starts
                // negative is still reported.
                _capturedCollection.TryGetValue(kvp.Key, out var previousAmount);

                // Only a crossing is reported; a type that was already negative at capture, such
                // as one going from -2 to -5, is not.
                if (kvp.Value < 0 && previousAmount >= 0 && !_reportedNegativePowerUps.Contains(kvp.Key))
                {
                    negativePowerUps.Add(kvp.Key);
                    _reportedNegativePowerUps.Add(kvp.Key);
                }

                // Every type is listed, changed or not, to give context in the report.
                allPowerupsChange.Add(getInfoFunc(kvp, previousAmount));
            }

            if (negativePowerUps.Any())
            {
                var newLine = StringConstants.NewLine;
                var reportMessage = "Negative powerups amount changes detected: " + string.Join(",", negativePowerUps) + newLine +
                                    "User Id: " + _session.UserProfile.UserId + newLine +
                                    "Powerups update indicator: from " + updateIndicator + newLine +
                                    newLine +
                                    "All powerups changes:" + newLine +
                                    string.Join(newLine, allPowerupsChange);

                _errorHandler.Handle(
                    new ReportableError(30101, reportMessage));
            }

            // Clearing means a validation without a fresh capture compares every type against 0.
            _capturedCollection.Clear();
        }
    }
}
