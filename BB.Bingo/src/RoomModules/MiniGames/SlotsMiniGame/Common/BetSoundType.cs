/*
 * Lists the sound kinds passed to PlayBetSound on the slots main view.
 */
namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common
{
    public enum BetSoundType
    {
        Increase,
        Decrease,
        MaxBet,
        MinBetReached,
        MaxBetReached
    }
}
