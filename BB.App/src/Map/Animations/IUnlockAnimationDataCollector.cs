/*
 * Collects unlock-animation data, exposed as a read-only list, and can be cleaned and disposed.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public interface IUnlockAnimationDataCollector : IDisposable
    {
        IReadOnlyList<AnimationData> Data { get; }

        void Clean();

        /// <summary>
        /// params lets callers pass reward types as a comma-separated list.
        /// </summary>
        bool HasAnimationData(params RewardType[] rewardTypes);
    }
}
