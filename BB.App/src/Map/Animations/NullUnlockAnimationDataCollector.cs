/*
 * A no-op IUnlockAnimationDataCollector that holds no animation data. Data is an empty list and
 * HasAnimationData returns false for any reward types.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Stars.Models;

namespace BB.App.Map.Animations
{
    public class NullUnlockAnimationDataCollector : IUnlockAnimationDataCollector
    {
        public NullUnlockAnimationDataCollector()
        {
            // Array.Empty returns a shared cached instance, so no list is allocated per collector.
            Data = Array.Empty<AnimationData>();
        }

        public IReadOnlyList<AnimationData> Data { get; }

        public void Clean()
        {
        }

        public bool HasAnimationData(params RewardType[] rewardTypes)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
