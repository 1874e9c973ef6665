/*
 * Auto-close settings for the collectibles table. Default enables auto-close after 5000 ms.
 */
namespace BB.Bingo.RoomModules.Collectibles.Common.Models
{
    internal class CollectiblesConfig
    {
        public static CollectiblesConfig Default = new CollectiblesConfig()
        {
            TableAutoCloseEnabled = true,
            TableAutoCloseDelayMs = 5000
        };

        public bool TableAutoCloseEnabled;

        /// <summary>
        /// Used in milliseconds as the interval of the table controller's GameTimer.
        /// </summary>
        public int TableAutoCloseDelayMs;
    }
}
