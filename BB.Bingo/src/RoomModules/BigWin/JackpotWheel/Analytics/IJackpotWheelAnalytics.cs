/*
 * Analytics hooks for the jackpot wheel: a stop click and two animation events.
 */
namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Analytics
{
    public interface IJackpotWheelAnalytics
    {
        void SendStopClicked();
        void SendZeppelinWheelAnimation();
        void SendRoundSummaryAnimation();
    }
}
