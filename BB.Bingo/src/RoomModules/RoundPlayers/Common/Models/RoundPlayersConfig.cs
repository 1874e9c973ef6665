/*
 * Settings for the round players module, with a shared Default instance.
 */
namespace BB.Bingo.RoomModules.RoundPlayers.Common.Models
{
    internal class RoundPlayersConfig
    {
        /// <summary>
        /// Used as the initial capacity of the players table list.
        /// </summary>
        public int PlayersTableCapacity;
        public int TableDrawOrder;
        public int BoardCapacity;
        public int FirstPlaceBeforeCardPurchase;
        public int FirstPlaceAfterCardPurchase;
        public int FirstPlaceToShowMobile;
        public int FirstPlaceToShowNotMobile;
        public bool ShowCountryFlag;
        public bool ShowCredits;

        /// <summary>
        /// A single shared instance with public writable fields, so a change made through Default
        /// is seen by every reader of it.
        /// </summary>
        public static readonly RoundPlayersConfig Default = new RoundPlayersConfig
        {
            PlayersTableCapacity = 100,
            TableDrawOrder = 0,
            BoardCapacity = 2,
            FirstPlaceBeforeCardPurchase = 1,
            FirstPlaceAfterCardPurchase = 4,
            FirstPlaceToShowMobile = 1,
            FirstPlaceToShowNotMobile = 4,
            ShowCountryFlag = true,
            ShowCredits = true
        };
    }
}
