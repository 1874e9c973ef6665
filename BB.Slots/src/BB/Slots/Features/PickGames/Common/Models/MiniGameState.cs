namespace BB.Slots.Features.PickGames.Common.Models
{
    /*
     * Additional parameters that represent the mini-game state.
     */
    internal class MiniGameState
    {
        /// <summary>
        /// Can be null when no mini-game parameters are set.
        /// </summary>
        public int[] Rewards;

        public int StartCoins;
    }
}
