/*
 * Sends jackpot wheel analytics events, each tagged with the mode that is current at the moment of
 * sending. The result of SendAsync is discarded, so these methods return without waiting on it.
 */
using EventStream;
using BB.Bingo.RoomBasis.Bff.Common;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Analytics
{
    internal class JackpotWheelAnalytics : IJackpotWheelAnalytics
    {
        private readonly IEventStream _eventStream;
        private readonly IBffModuleInfoProvider _infoProvider;

        public JackpotWheelAnalytics(IEventStream eventStream, IBffModuleInfoProvider infoProvider)
        {
            _eventStream = eventStream;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Read on every send instead of being cached in the constructor, so a mode change between
        /// events is reflected.
        /// </summary>
        private int ModeId => _infoProvider.CurrentMode.ModeId;

        public void SendStopClicked()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_STOP_CLICKED(ModeId));
        }

        public void SendZeppelinWheelAnimation()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_ZEPPELIN_WHEEL_ANIMATION(ModeId));
        }

        public void SendRoundSummaryAnimation()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_ROUND_SUMMARY_ANIMATION(ModeId));
        }
    }
}
