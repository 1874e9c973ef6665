/*
 * Each public method builds one generated event and hands it to the event stream, discarding what
 * SendAsync returns, so a caller goes on at once. The server message sends need no state; the
 * other four also read the provider for the mode id.
 */
using EventStream;
using BB.Bingo.RoomBasis.Bff.Common;

namespace BB.Bingo.RoomModules.BigWinJackpot.Analytics
{
    /// <summary>
    /// Fire-and-forget analytics events of the shared jackpot. The server message events carry no
    /// parameters; the info click and indicator animation events are tagged with the mode id read
    /// at the moment of sending.
    /// </summary>
    internal class BigWinJackpotAnalytics : IBigWinJackpotAnalytics
    {
        private readonly IEventStream _eventStream;
        private readonly IBffModuleInfoProvider _infoProvider;

        public BigWinJackpotAnalytics(IEventStream eventStream, IBffModuleInfoProvider infoProvider)
        {
            _eventStream = eventStream;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// No field caches the mode: it is read through the provider on every send, so a mode
        /// switch between two sends gives the two events different ids.
        /// </summary>
        private int ModeId => _infoProvider.CurrentMode.ModeId;

        public void SendNotifyReadySent()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_NOTIFY_READY_SENT());
        }

        public void SendUpdateReceived()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_UPDATE_RECEIVED());
        }

        public void SendWinnerReceived()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_WINNER_RECEIVED());
        }

        public void SendInfoClicked()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_INFO_CLICKED(ModeId));
        }

        public void SendIndicatorResetAnimation()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_INDICATOR_RESET_ANIMATION(ModeId));
        }

        public void SendIndicatorShowAnimation()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_INDICATOR_SHOW_ANIMATION(ModeId));
        }

        public void SendIndicatorHideAnimation()
        {
            _eventStream.SendAsync(GeneratedEvents.BIG_WIN_JACKPOT_INDICATOR_HIDE_ANIMATION(ModeId));
        }
    }
}
