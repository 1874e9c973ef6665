/*
 * Runs the balloons feature for one bingo round as a controller with a result. On start it waits,
 * with replay, for the round config, then builds one route view and presenter per balloon and
 * listens for appearance messages and round state. Each appearance launches the matching balloons
 * together; a click is reported to the server and ends the tutorial pointers. The controller
 * completes when the round finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Bingo.RoomModules.Balloons.Common.Communication;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Bingo.RoomModules.Balloons.Round.Views;
using BB.Features.BingoGame;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.Round
{
    internal class BalloonsRoundController : ControllerWithResultBase
    {
        private readonly Func<BalloonModel, IBalloonsRouteView, IBalloonPresenter> _createBalloonPresenterFunc;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBalloonsCommunicationService _communicationService;
        private readonly IBalloonsInfoProvider _infoProvider;
        private readonly IBalloonsViewsFactory _viewsFactory;

        /// <summary>
        /// Created in OnConfigReceived, in the same order as the round model's balloons.
        /// </summary>
        private IReadOnlyList<IBalloonPresenter> _balloonPresenters;
        private bool _isTutorialEnabled;

        public BalloonsRoundController(IBingoRoomLayoutView bingoRoomLayoutView, BingoEventAggregator bingoEventAggregator, IBalloonsCommunicationService communicationService,
            Func<BalloonModel, IBalloonsRouteView, IBalloonPresenter> createBalloonPresenterFunc, IBalloonsInfoProvider infoProvider,
            IBalloonsViewsFactory viewsFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _communicationService = communicationService;
            _createBalloonPresenterFunc = createBalloonPresenterFunc;
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _infoProvider.RoundConfigReceived.SubscribeWithReplay(OnConfigReceived);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _communicationService.BalloonAppearanceReceived.Clear();
            _communicationService.BalloonAppearanceReceived.Unsubscribe(OnBalloonAppearanceReceived);
        }

        protected override void OnDispose()
        {
            _balloonPresenters.DisposeAll();
            _balloonPresenters = null;
        }

        private async void OnConfigReceived(BalloonsRoundModel roundModel)
        {
            // Unsubscribing first means only the first config delivered to this controller is
            // handled.
            _infoProvider.RoundConfigReceived.Unsubscribe(OnConfigReceived);
            _isTutorialEnabled = roundModel.IsTutorialEnabled;
            var balloons = roundModel.Balloons;
            var balloonViewsResult = await _viewsFactory.CreateBalloonViewsAsync(balloons, _isTutorialEnabled, StopToken);
            // If view creation was cancelled or the controller died while awaiting, it cancels and
            // never subscribes to appearances.
            if (balloonViewsResult.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            // Zip pairs views and models by position, so the factory's views must come back in the
            // order of balloons.
            _balloonPresenters = balloonViewsResult.Result
                .Zip(balloons, (v, m) => _createBalloonPresenterFunc.Invoke(m, v))
                .ToArray(balloons.Count);

            // These subscriptions start only once presenters exist, since both handlers use
            // _balloonPresenters.
            _communicationService.BalloonAppearanceReceived.SubscribeWithReplay(OnBalloonAppearanceReceived);
            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
        }

        /// <summary>
        /// Launches every presenter whose uuid is in the message and waits for all; with uuids a
        /// and c among presenters a, b and c, only a and c fly.
        /// </summary>
        private async void OnBalloonAppearanceReceived(IReadOnlyList<string> balloonUuids)
        {
            await Task.WhenAll(_balloonPresenters
                .Where(b => balloonUuids.Any(x => x.Equals(b.BalloonUuid)))
                .Select(LaunchBalloonAsync));
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // When the round ends every balloon is hidden, flying or not, and the controller
            // completes with no value.
            if (state == BingoRoundState.Finished)
            {
                _balloonPresenters.ForEach(b => b.HideBalloon());
                Complete(Unit.Nothing);
            }
        }

        private async Task LaunchBalloonAsync(IBalloonPresenter presenter)
        {
            var isSuccess = await presenter.LaunchBalloonAsync(_bingoRoomLayoutView.OverRoomPlaceholder, StopToken);
            // The flight can end after the controller has stopped; nothing is sent then.
            if (IsControllerDead)
                return;

            if (isSuccess)
            {
                // The first collected balloon in the tutorial hides the pointers on all balloons,
                // not just this one.
                if (_isTutorialEnabled)
                {
                    _isTutorialEnabled = false;
                    _balloonPresenters.ForEach(b => b.HideBalloonPointer());
                }
                
                _communicationService.SendBalloonCollectedRequest(presenter.BalloonUuid);
            }
        }
    }
}
