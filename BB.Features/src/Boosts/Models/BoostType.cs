namespace BB.Features.Boosts.Models
{
    /// <summary>
    /// Values are server identifiers, not sequential; do not renumber.
    /// </summary>
    public enum BoostType
    {
        Undefined = 0,
        DaubAlert = 48,
        DoubleXp = 52,
        EliteConsumable = 51,
        SpeedUp = 57,
        HammerMoreSuperSymbols = 78,
        BeeFastMode = 116,
        ThanksgivingProgress = 128,
        DoubleDice = 131,
        WomenSoccer = 134,
        ChefGardenWateringMultiplier = 135,
        ChefGardenAutoWatering = 137,
        CardDiscount = 152,
        Balloons = 153,
        MoreXp = 154,
        // The women soccer room feature's names for WomenSoccer (BB.Bingo RoomModules/WomenSoccer).
        WomanSoccer = WomenSoccer,
        WomensFootballBoost = WomenSoccer,
        Soccer = WomenSoccer,
        WomenSoccer3SymbolInterval = WomenSoccer,
        // The lightning boost the women soccer feature bar's timer shows: a kind of its own.
        LightningBoost = 155,
        // The dice boost under the name BB.Bingo's Dice round summary reads its expiration by.
        DiceBuffer = DoubleDice,
        // The thanksgiving room feature's names for its progress boost (BB.Bingo RoomModules/Thanksgiving:
        // module controller, mini game, widgets and feature bar).
        Thanksgiving = ThanksgivingProgress,
        Progress = ThanksgivingProgress,
        BirdsBoost = ThanksgivingProgress,
        Mods = ThanksgivingProgress,
        Collect = ThanksgivingProgress,
        // The bee's fast mode under the names BB.Bingo's Bee widget (FastBee), module controller
        // (FastGameBoost) and map (BingoBeeBoost) read it by.
        FastBee = BeeFastMode,
        FastGameBoost = BeeFastMode,
        BingoBeeBoost = BeeFastMode
    }
}
