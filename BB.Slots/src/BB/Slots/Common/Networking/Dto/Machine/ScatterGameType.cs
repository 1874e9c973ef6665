/*
 * Serializable scatter game kinds with explicit values, so reordering members keeps the values
 * stable. Undefined is 0 and is therefore the default, and no member uses the values 6 to 8.
 */
using System;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    [Serializable]
    public enum ScatterGameType
    {
        Undefined = 0,
        Shogun = 1,
        MegaPick = 2,
        PickSixteen = 3,
        NeedForSpeed = 4,
        WhoDunnIt = 5,
        DiamondBonus = 9,
        ClassicEvents = 10,
        AlladdinsLamp = 11,
        Progressive = 12,
        PenguinParty = 13,
        PenguinBottles = 14,
        RockinRooster = 15,
        LuckyLady = 16,
        PrizePig = 17,
        Multiplier = 18,
        MultiplierFreespins = 19,
        MultilevelMultiplier = 20,
        HiddenKitten = 21,
        ProgressiveJackpot = 22,
        JollyJackpots = 23,
        CatchingLeprechauns = 24
    }
}
