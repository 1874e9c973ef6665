/*
 * Checks a single power-up type, captures the power-up collection, and validates it for an update
 * indicator string. One overload also takes an int-to-int hash and a list of power-up reward DTOs.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PowerUps.Models;
using System.Collections.Generic;

namespace BB.Features.User.Inventory.PowerUps
{
    public interface IPowerUpsValidator
    {
        bool ValidatePowerUpType(PowerUpType type);

        void CapturePowerUpsCollection();

        void ValidatePowerUpsCollection(string updateIndicator);

        void ValidatePowerUpsCollection(string updateIndicator,
            Dictionary<int, int> powerupsHash, List<RewardDto> powerupRewards);
    }
}
