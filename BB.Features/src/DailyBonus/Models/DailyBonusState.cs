namespace BB.Features.DailyBonus.Models
{
    /// <summary>
    /// Undefined is explicitly zero, so an unset state reads as Undefined.
    /// </summary>
    public enum DailyBonusState
    {
        Undefined = 0,

        ReadyToCollect,
        ReadyToSpin,
        CoolingDown,
        InWheel,
        // The name of ReadyToCollect that BB.App's bingo map daily bonus tutorial reads.
        Current = ReadyToCollect,
    }
}
