/*
 * Plays an announcer sound and shows an announcer view as the room's round timer counts down, but
 * only while the user is watching a round in progress. OnStart subscribes OnRoundTimerUpdate to
 * the round timer's Updated event and OnStop removes it, so announcements happen only between
 * those two calls.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.RoomModules.RoundAnnounces.Views;
using BB.Features.BingoGame;

namespace BB.Bingo.RoomModules.RoundAnnounces
{
    internal class RoundAnnouncesModuleController : ModuleControllerBase
    {
        /// <summary>
        /// Timer values in seconds at which announcements fire: 3 gives the Ready announcement and
        /// 1 gives Go. Every other tick does nothing.
        /// </summary>
        private const int GoTimeS = 1;
        private const int ReadyTimeS = 3;

        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IShowAnnouncerCommand _showAnnouncerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;

        public RoundAnnouncesModuleController(
            IBingoSession bingoSession,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IShowAnnouncerCommand showAnnouncerCommand,
            BingoEventAggregator bingoEventAggregator
        )
        {
            _bingoSession = bingoSession;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _showAnnouncerCommand = showAnnouncerCommand;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);
        }

        protected override void OnStop()
        {
            // The same method group added in OnStart has to be removed here, or the handler keeps
            // running after the module stops.
            _bingoEventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
        }

        protected override void OnDispose()
        {
            
        }

        private void OnRoundTimerUpdate(int time)
        {
            // A tick in any other user state is ignored. For example, time 3 outside
            // WatchingInProgress plays no sound and shows no view.
            if (_bingoSession.Round.UserState != BingoUserState.WatchingInProgress)
            {
                return;
            }

            if (time == GoTimeS)
            {
                _bingoRoomSoundsPlayer.PlaySound("mc_go");
                // The sound starts first, then the announcer command is run with this controller
                // as its argument and the view chosen by the type argument.
                _showAnnouncerCommand.ExecuteAsync<IGoView>(this);
            }
            else if (time == ReadyTimeS)
            {
                _bingoRoomSoundsPlayer.PlaySound("mc_ready");

                _showAnnouncerCommand.ExecuteAsync<IReadyView>(this);
            }
        }
    }
}
