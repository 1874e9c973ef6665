namespace BB.Bingo.RoomBasis.Stats.Common.Models
{
    /// <summary>
    /// The stats panel's bingos-left thresholds: a percentage of all bingos and an absolute count.
    /// </summary>
    public sealed class StatsInfoModel
    {
        public StatsInfoModel(int percentsValue, int criticalBingosLeftValue)
        {
            PercentsValue = percentsValue;
            CriticalBingosLeftValue = criticalBingosLeftValue;
        }

        public int PercentsValue { get; }

        public int CriticalBingosLeftValue { get; }
    }
}
