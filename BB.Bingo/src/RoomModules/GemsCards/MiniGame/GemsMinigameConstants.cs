namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    /// <summary>
    /// Global constants of Gems minigame
    /// </summary>
    public class GemsMinigameConstants
    {
        /// <summary>
        /// Type tags matched against tile entity type tags, compared ordinally so case matters.
        /// </summary>
        public const string SuperTileTypeLabel = "super";
        public const string ChestTileTypeLabel = "chest";
        public const string GemTileTypeLabel = "gem";
    }
}
