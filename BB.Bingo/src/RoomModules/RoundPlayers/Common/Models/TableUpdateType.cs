namespace BB.Bingo.RoomModules.RoundPlayers.Common.Models
{
    /// <summary>
    /// Типы обновления таблицы игроков.
    /// </summary>
    internal static class TableUpdateType
    {
        /// <summary>
        /// Обновление среза - показать победителя.
        /// </summary>
        public const int WinnerUpdate = 22;
    }
}
