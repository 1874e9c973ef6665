/*
 * Analytics hooks for the big-win jackpot: notify-ready sent, update and winner received, the info
 * click, and the indicator's reset, show and hide animations.
 */
namespace BB.Bingo.RoomModules.BigWinJackpot.Analytics
{
    public interface IBigWinJackpotAnalytics
    {
        void SendNotifyReadySent();
        void SendUpdateReceived();
        void SendWinnerReceived();
        
        void SendInfoClicked();
        
        void SendIndicatorResetAnimation();
        void SendIndicatorShowAnimation();
        void SendIndicatorHideAnimation();
    }
}
