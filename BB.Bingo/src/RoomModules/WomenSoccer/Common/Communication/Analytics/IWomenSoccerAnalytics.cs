/*
 * Declares one analytics call, sent when the mini-game disconnection popup is submitted.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Analytics
{
    internal interface IWomenSoccerAnalytics
    {
        void SendMiniGameDisconnectionPopupSubmitted();
    }
}
