/*
 * Serializable scatter actions numbered from 1. No member is 0, so default(ScatterAction) matches
 * no named value.
 */
using System;

namespace BB.Slots.Common.Networking.Models
{
    [Serializable]
    public enum ScatterAction
    {
        Reward = 1,
        Advance = 2,
        PickAgain = 3,
        Lose = 4,
        CollectAll = 5,
        PickGameType = 6,
        Animation = 7,
        RewardMultiplier = 8,
        Bronze = 9,
        Silver = 10,
        Gold = 11,
    }
}
