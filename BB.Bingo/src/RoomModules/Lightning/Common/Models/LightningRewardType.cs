namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    /// <summary>
    /// Regular is 0, and the jackpot tiers follow in order from Mini to Grand.
    /// </summary>
    public enum LightningRewardType
    {
        Regular,
        Mini,
        Minor,
        Major,
        Grand,
        // The name LightningRewardViewFactory reads for a reward that is no jackpot.
        None = Regular,
    }
}
