namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    /// <summary>
    /// Tags a players table row is set with; they sit past the table model's Data, Type and Order
    /// roles, so a plain data update never reads as one of them.
    /// </summary>
    internal static class ItemTags
    {
        /// <summary>
        /// The row shows a winner, whose view plays its winner animation when it is set.
        /// </summary>
        public const int IsWinner = 3;
    }
}
