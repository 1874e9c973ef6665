namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    /// <summary>
    /// The room server's hammer data for the round that starts (the message the hammer's
    /// communication service delivers).
    /// </summary>
    public class HammerRoundProgressModel
    {
        public HammerRoundProgressDataModel bingo_hammer_data;
    }

    public class HammerRoundProgressDataModel
    {
        /// <summary>
        /// What one super hammer item adds to the round bar.
        /// </summary>
        public int superItemValue;
    }
}
