/*
 * Drives the balls history rack view: it is created once, attached under the room layout's
 * "history_rack" node while the controller runs, and updated from room events. Called balls are
 * marked on it, and entering ROUND_INTRO or ROUND_START clears it. Showing the cards rack hides
 * it, while its own button announces the balls rack and shows it. Its starting visibility comes
 * from the info model.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.HistoryRack.Common;
using BB.Features.BingoGame;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round.Balls;
using BB.Controllers;

namespace BB.Bingo.RoomModules.HistoryRack.Balls
{
    internal class BallsRackController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IHistoryRackAnimator _historyRackAnimator;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IHistoryRackInfoProvider _infoProvider;
        private readonly IHistoryRackCommunicationService _communicationService;

        private IBallsRackView _ballsRackView;

        public BallsRackController(
            IUiFactory uiFactory,
            IHistoryRackAnimator historyRackAnimator,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IHistoryRackInfoProvider infoProvider,
            IHistoryRackCommunicationService communicationService)
        {
            _uiFactory = uiFactory;
            _historyRackAnimator = historyRackAnimator;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _infoProvider = infoProvider;
            _communicationService = communicationService;
        }

        protected override void OnInitialize()
        {
            // Created only here, yet OnStart, OnStop, OnDispose and every handler use this view,
            // so they all rely on OnInitialize having run first.
            _ballsRackView = _uiFactory.Create<IBallsRackView>(true);
            _ballsRackView.BallsBtn.Clicked += OnBallsBtnClick;
            // These subscriptions are removed in OnDispose, not OnStop, so marks and resets keep
            // reaching the view even while it is detached from the layout.
            _eventAggregator.Room.OnShowCardsRack.Subscribe(OnShowCardsRack);
            _eventAggregator.Room.BallCalled.Subscribe(OnBallCalled);
            _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
        }

        protected override void OnStart()
        {
            // OnStop removes the view from this same node, so a start and stop pair leaves the
            // layout container as it was.
            _bingoRoomLayoutView.GetNode<Monosyne.Scene.V3.ContainerNode>("history_rack").AddChild(_ballsRackView);
            // Visibility is restored from the stored flag: true shows the rack on start, false
            // hides it.
            if (_infoProvider.InfoModel.IsBallsRackShowed)
            {
                _ballsRackView.Show();
            }
            else
            {
                _ballsRackView.Hide();
            }
        }

        protected override void OnStop()
        {
            _bingoRoomLayoutView.GetNode<Monosyne.Scene.V3.ContainerNode>("history_rack").RemoveChild(_ballsRackView);
        }

        protected override void OnDispose()
        {
            _ballsRackView.BallsBtn.Clicked -= OnBallsBtnClick;
            _eventAggregator.Room.OnShowCardsRack.Unsubscribe(OnShowCardsRack);
            _eventAggregator.Room.BallCalled.Unsubscribe(OnBallCalled);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            // Disposed only after the button and all three room handlers are detached, so no later
            // event reaches a disposed view.
            _ballsRackView.Dispose();
        }

        public void OnBallsBtnClick()
        {
            // Other subscribers are told before this view shows; this controller hides itself on
            // OnShowCardsRack, the counterpart event.
            _eventAggregator.Room.OnShowBallsRack.Raise();
            _ballsRackView.Show();
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // Only these two states clear the marks; any other state keeps the current round's
            // called balls shown.
            if (state == BingoRoundState.ROUND_INTRO || state == BingoRoundState.ROUND_START)
            {
                _ballsRackView.Reset();
            }
        }

        private void OnShowCardsRack()
        {
            _ballsRackView.Hide();
        }

        private void OnBallCalled(BingoBall ball)
        {
            // Only the ball's number reaches the view, so a call of ball 17 marks 17.
            _ballsRackView.ShowMark(ball.Number);
        }
    }
}
