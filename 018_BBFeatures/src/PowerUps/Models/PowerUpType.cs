
namespace BB.Features.PowerUps.Models
{
    /// <summary>
    /// Values are explicit and 9 is not used; keep the numbers, since they may be stored or sent.
    /// </summary>
    public enum PowerUpType
    {
        GenericIcon = 0,
        SingleDaub = 1,
        DoubleDaub = 2,
        MoneySquare = 3,
        InstantWin = 4,
        TreasureSquare = 5,
        DoubleXp = 6,
        DoubleWinnings = 7,
        SuperCharger = 8,
        TripleDaub = 10,
        CardShuffle = 11,
        ScatterDaub = 12,
        ComingSoon = 13,
        WildDaub = 14,
        Pirate = 15,
        Lightning = 16,

        /// <summary>
        /// The generic power up, which is never stored.
        /// </summary>
        PowerUp = GenericIcon,
        CustomChest = 17,
        DoubleExperience = 18,
        DoublePayout = 19,
        Generic = 20,
        NONE = 21,
        SuperBoost = 22,
        Treasure = 23,
        Undefined = 24,
        wildDaubOneNumber = 25,
        // The wild daub power-up under the names MergeDaubStrategy (Wild) and its HiddenItems copy
        // (Undaub) check while undaub is active.
        Wild = WildDaub,
        Undaub = WildDaub,
        // MinionsDaubStrategy's name of the same power-up (its fake-daub press while undaub is active).
        FakeDaub = WildDaub,
        // DaubByColorDaubStrategy's name of the same power-up (undaub blocks its presses).
        undaub = WildDaub,
        // The name the pyramid summary's generic power-up icon reads.
        None = NONE,
        // The pirate room feature's name of its power-up (014 RoomModules/Pirate PiratePowerUpController).
        Bomb = Pirate,
        // The quick pick 014's dynamic pattern daub strategy checks for: a power-up of its own (t2's range).
        QuickPick = 1421,
        // The name 014's Lightning power-up controller and its factory read.
        LightningPowerUp = Lightning
    }
}
