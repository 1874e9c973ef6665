namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    /// <summary>
    /// Draw order values for the map layers, read from config. How they are ordered is left to the
    /// consumer.
    /// </summary>
    class BingoProgressiveMapDrawOrderModel
    {
        public int road;
        public int pages;
        public int milestones;
        public int character;
    }
}
