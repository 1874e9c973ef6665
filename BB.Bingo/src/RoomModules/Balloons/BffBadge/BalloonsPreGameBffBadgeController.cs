/*
 * Shows the balloons badge for the current BFF mode before a round and animates it when the mode
 * switches. OnStart builds the container view asynchronously, adds it to the canvas, shows idle
 * balloons for the current mode's skin, then subscribes to mode switches and card buying. OnStop
 * undoes these steps and disposes the view. Switch animations pass through a single-slot execution
 * queue and take their token from the shared generator, and buying cards cancels the current
 * token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Balloons.BffBadge.Views;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Controllers;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Balloons.BffBadge
{
    internal class BalloonsPreGameBffBadgeController : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBalloonsViewsFactory _badgeViewFactory;
        private readonly IBalloonsInfoProvider _infoProvider;
        /// <summary>
        /// A concurrency of one makes switch animations run one after another, so two quick mode
        /// switches never drive the badge states at the same time.
        /// </summary>
        private readonly ExecutionQueue _executionQueue = new(maxConcurrency: 1);
        private readonly CancellationTokenGenerator _cancellationTokenGenerator;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private IBalloonsBffBadgeContainerView _badgeView;
        /// <summary>
        /// Index into PreRoundBalloons of the mode the badge shows. It is read when picking the
        /// idle skin in OnStart.
        /// </summary>
        private int _currentBffMode;

        public BalloonsPreGameBffBadgeController(
            IBffModuleInfoProvider bffModuleInfoProvider, 
            IBalloonsViewsFactory badgeViewFactory,
            IBalloonsInfoProvider infoProvider,
            BingoEventAggregator bingoEventAggregator)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _badgeViewFactory = badgeViewFactory;
            _infoProvider = infoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _cancellationTokenGenerator = new CancellationTokenGenerator();
            // Read once here and then kept current by OnModeSwitched, so a later OnStart shows the
            // last mode switched to.
            _currentBffMode = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Fresh token derived from StopToken; a mode switch regenerates it and CardsOnBuying
            // cancels it.
            var token = _cancellationTokenGenerator.Regenerate(StopToken);
            
            var badgeViewResult = await _badgeViewFactory.CreatePreRoundBffBadgeAsync(token);
            // If the controller stopped or cards were bought while loading, any created view is
            // disposed instead of shown.
            if (token.IsCancellationRequested)
            {
                badgeViewResult.DisposeIfCompleted();
                return;
            }
            
            // On a failed or cancelled result nothing is shown and no handlers are attached.
            if (badgeViewResult.IsCompleted)
            {
                _badgeView = badgeViewResult.Result;
                
                Canvas.AddChild(_badgeView);

                var balloonBffModel = TryGetPreRoundBalloonModel(_currentBffMode);
                // A mode index past the list, or a model with an empty skin, leaves the badge in
                // its initial state.
                if (balloonBffModel != null && !string.IsNullOrEmpty(balloonBffModel.SkinName))
                {
                    _badgeView.BadgeView.ShowBalloons(balloonBffModel.SkinName);
                }

                _bingoEventAggregator.Room.CardsBuying.Subscribe(CardsOnBuying);
                _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
            }
        }

        protected override void OnStop()
        {
            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(CardsOnBuying);
            
            // The view is detached from the canvas and disposed here; OnStart creates a new one.
            Canvas.RemoveChild(_badgeView, ComponentRemoveMode.IgnoreHolder);
            _badgeView?.Dispose();
            _badgeView = null;
        }

        protected override void OnDispose()
        {
            _executionQueue.Dispose();
            _cancellationTokenGenerator.Dispose();
        }

        private async void OnModeSwitched(int from, int to)
        {
            // _currentBffMode is updated only after the awaited animation task ends.
            await AnimateBadgeAsync(from, to, _cancellationTokenGenerator.Regenerate(StopToken));
            _currentBffMode = to;
        }

        private Task AnimateBadgeAsync(int oldIndex, int newIndex, CancellationToken token)
        {
            // Switching to the same mode has nothing to animate.
            if (oldIndex == newIndex)
                return Task.CompletedTask;
            
            // Either model may be null for an out-of-range index; SwitchBalloonsAsync turns null
            // skins into the matching state choice.
            var nextPreRoundBalloon = TryGetPreRoundBalloonModel(newIndex);
            var oldPreRoundBalloon = TryGetPreRoundBalloonModel(oldIndex);
            return _executionQueue.ExecuteAsync(() => _badgeView.BadgeView.SwitchBalloonsAsync(
                    nextPreRoundBalloon?.SkinName,
                    oldPreRoundBalloon?.SkinName,
                    token),
                token);
        }
        
        [CanBeNull]
        private BalloonBffModel TryGetPreRoundBalloonModel(int index)
        {
            // ElementAtOrDefault gives null for an index outside the list instead of throwing.
            return _infoProvider.PreRoundBalloons.ElementAtOrDefault(index);
        }

        private void CardsOnBuying(int cardsCount)
        {
            // Cancels the token passed to a queued or running switch animation.
            _cancellationTokenGenerator.CancelToken();
        }
    }
}
