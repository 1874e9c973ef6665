/*
 * Resolves the bulk-gift icon path for a reward item, but only when the item is a power-up reward
 * for the one PowerUpType this instance was built with. Any other item gets false and a null path.
 */
using System;
using BB.Features.FeaturedSystem;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;

namespace BB.Features.PowerUps
{
    public class PowerUpComponentIconBasicResolver : IItemComponentIconResolver
    {
        private readonly PowerUpType _powerUpType;
        private readonly IPowerUpPathResolver _powerUpPathResolver;

        public PowerUpComponentIconBasicResolver(PowerUpType powerUpType, IPowerUpPathResolver powerUpPathResolver)
        {
            _powerUpType = powerUpType;
            _powerUpPathResolver = powerUpPathResolver;
        }

        public bool TryResolve(RewardType rewardType, string itemId, out string path)
        {
            // Enum.TryParse is case-sensitive and also accepts numeric strings, so either
            // "WildDaub" or its underlying number matches a WildDaub resolver, while "wilddaub" or
            // a null itemId fails the parse.
            if (rewardType == RewardType.Powerups && Enum.TryParse(itemId, out PowerUpType powerupType) && powerupType == _powerUpType)
            {
                path = _powerUpPathResolver.GetPowerupComponentIconPath();
                return true;
            }

            path = null;
            return false;
        }
    }
}
