/*
 * Analytics contract that records a maximize of the pre-round widget.
 */
namespace BB.Bingo.RoomModules.HorseRace.Common.Communication.Analytics
{
    interface IHorseRaceAnalytics
    {
        void SendPreRoundWidgetMaximized();
    }
}
