/*
 * Shows the pre-round second-chance badge on the controller's canvas. On start it first restores a
 * badge from the info provider's model when that model has badge info. It then listens for added
 * shadow cards, and each one shows a badge for its item with a count of 1. A new badge replaces
 * any existing one, and the badge is removed when the user's round starts or the controller stops.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.SecondChance.Common;
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.SecondChance;
using Core.Utils;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge
{
    internal class SecondChanceBadgeController : ControllerBase
    {
        private readonly ISecondChanceViewsFactory _viewFactory;
        private readonly ISecondChanceInfoProvider _secondChanceInfoProvider;
        private readonly ISecondChanceEventProducer _secondChanceEventProducer;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _session;
        private ISecondChanceBadgeView _view;

        public SecondChanceBadgeController(
            ISecondChanceViewsFactory viewFactory,
            ISecondChanceInfoProvider secondChanceInfoProvider,
            ISecondChanceEventProducer secondChanceEventProducer,
            BingoEventAggregator eventAggregator,
            IBingoSession session)
        {
            _viewFactory = viewFactory;
            _secondChanceInfoProvider = secondChanceInfoProvider;
            _secondChanceEventProducer = secondChanceEventProducer;
            _eventAggregator = eventAggregator;
            _session = session;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            // The recovery badge is created or skipped before the event subscriptions below are
            // made.
            await CheckForRecoveryAsync();

            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _secondChanceEventProducer.ShadowCardAdded += AddBadgeView;
        }

        protected override void OnStop()
        {
            _secondChanceEventProducer.ShadowCardAdded -= AddBadgeView;
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            ClearBadgeView();
        }

        protected override void OnDispose() { }

        private async void AddBadgeView(int itemId)
        {
            // A newly added shadow card is always shown with a count of 1, whatever the model's
            // CardsLeft.
            await AddBadgeViewAsync(itemId, 1);
        }

        private System.Threading.Tasks.Task CheckForRecoveryAsync()
        {
            // With no badge info there is nothing to restore, and an already completed task is
            // returned.
            if (!_secondChanceInfoProvider.Model.HasBadgeInfo) return TaskUtils.CompletedTask;
            return AddBadgeViewAsync(_secondChanceInfoProvider.Model.ItemId, _secondChanceInfoProvider.Model.CardsLeft);
        }

        private async System.Threading.Tasks.Task AddBadgeViewAsync(int itemId, int count)
        {
            var view = await _viewFactory.CreateBadgeViewAsync(StopToken);

            if (!view.IsCompleted) return;
            // If the controller stopped during creation, OnStop's ClearBadgeView has already run,
            // so the new view is disposed instead of shown.
            if (!IsControllerAlive)
            {
                view.Result.Dispose();
                return;
            }

            // A second call removes and disposes the earlier badge first, so only the most
            // recent badge is shown and later removed by ClearBadgeView.
            ClearBadgeView();
            _view = view.Result;
            _view.SetCollectionItem(itemId);
            
            // Puzzle collections use the puzzle wording, and every other collection type uses the
            // cards wording.
            if (_session.City.CollectionType == CollectionType.PUZZLE)
                _view.SetCollectionPuzzleText(count);
            else
                _view.SetCollectionCardsText(count);

            Canvas.AddChild(_view.Content);
        }

        private void OnUserRoundStarting()
        {
            ClearBadgeView();
        }

        private void ClearBadgeView()
        {
            var v = _view;
            if (v == null) return;
            // The view is detached only if it has a parent and is then disposed. Clearing the
            // field makes later calls do nothing.
            if (v.HasParent()) v.RemoveFromParent();
            v.Dispose();
            _view = null;

        }
    }
}
