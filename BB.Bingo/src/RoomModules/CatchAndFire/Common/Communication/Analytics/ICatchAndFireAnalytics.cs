/*
 * Declares a single analytics call, sent for the pre-round maximized mod event.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.Common.Communication.Analytics
{
    internal interface ICatchAndFireAnalytics
    {
        void SendPreRoundMaximizedModEvent();
    }
}
