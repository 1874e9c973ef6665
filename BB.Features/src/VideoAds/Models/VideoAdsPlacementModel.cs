/*
 * Immutable snapshot of one placement: its name, promised reward and cooldown end time. Its status
 * is exposed only through three boolean checks.
 */
using System;
using BB.Features.Models.Rewards;

#nullable enable
namespace BB.Features.VideoAds.Models
{
    public class VideoAdsPlacementModel
    {
        private readonly VideoAdsPlacementStatus _status;

        public readonly string Name;

        public readonly RewardModel PromisedReward;

        public readonly DateTime CooldownUntilTime;

        public VideoAdsPlacementModel(string name,
                                      VideoAdsPlacementStatus status,
                                      DateTime activeSince,
                                      RewardModel reward)
        {
            Name = name;
            _status = status;
            // The activeSince argument becomes CooldownUntilTime in UTC. ToUniversalTime treats a
            // DateTimeKind.Unspecified value as local time and shifts it.
            CooldownUntilTime = activeSince.ToUniversalTime();
            PromisedReward = reward;
        }

        /// <summary>
        /// At most one of the three flags is true. A status other than Active, Viewing or Cooldown
        /// makes all three false.
        /// </summary>
        public bool IsActive => _status == VideoAdsPlacementStatus.Active;

        public bool IsBeingViewed => _status == VideoAdsPlacementStatus.Viewing;

        public bool IsInCooldown => _status == VideoAdsPlacementStatus.Cooldown;
    }
}
