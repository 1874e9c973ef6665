namespace BB.Bingo.RoomModules.RoundStatus.Common.Models
{
    /// <summary>
    /// Типы большого выигрыша.
    /// </summary>
    internal enum BigWinType
    {
        /// <summary>
        /// Неизвестный тип.
        /// </summary>
        None = 0,

        /// <summary>
        /// Big Win.
        /// </summary>
        BigWin = 3,

        /// <summary>
        /// Epic Win.
        /// </summary>
        EpicWin = 4,

        /// <summary>
        /// Glorious Win.
        /// </summary>
        GloriousWin = 5,

        /// <summary>
        /// Royal Win.
        /// </summary>
        RoyalWin = 6
    }
}
