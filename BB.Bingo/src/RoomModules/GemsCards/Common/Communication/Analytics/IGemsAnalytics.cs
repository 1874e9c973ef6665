/*
 * Analytics hooks for the Gems mini-game, one call when it opens and one when it closes.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Analytics
{
    public interface IGemsAnalytics
    {
        void SendMinigameOpened();
        void SendMinigameClosed();
    }
}
