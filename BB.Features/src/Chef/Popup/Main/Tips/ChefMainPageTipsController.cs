/*
 * Queues chef main-page tips and shows them one at a time on the controller's canvas. Tier tips
 * come from the session when cook data arrives, and leaderboard friend tips come from messaging
 * subscriptions that exist only while the kitchen page is open. Shared state ties the parts
 * together: a queue of tip models, a cancellation source linked to StopToken, and a task that
 * blocks display until the current cooking flow has ended. Cancelling clears the queue and drops
 * the token source, and a guard flag keeps exactly one display loop draining the queue at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.InGameNotifications;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageTipsController : ControllerBase
    {
        /// <summary>
        /// Message type keys passed to the messaging listener to pick which incoming messages reach
        /// each handler.
        /// </summary>
        private const string LeaderBoardClosestFriendTipMessageType = "CHEF_LEADERBOARD_CLOSEST_FRIEND_TIP";
        private const string LeaderBoardFriendTipMessageType = "CHEF_LEADERBOARD_PASSED_FRIEND_TIP";

        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IChefMainPageTipViewFactory _tipViewFactory;
        private readonly IIxtalorMessagingListener _ixtalorMessagingListener;
        private readonly IChefNavigationHolder _chefNavigationHolder;
        private readonly ChefSettings _chefSettings;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Built once for the MidTierGift type and used only to prefetch tip content, not to create
        /// views.
        /// </summary>
        private readonly string _tipsResourcePath;

        private CancellationTokenSource _showTipsTokenSource;
        private readonly Queue<ChefTipBaseModel> _tipsToShow = new Queue<ChefTipBaseModel>();
        /// <summary>
        /// Starts completed so tips can show at once when no cooking flow is running.
        /// OnCookingStarted replaces it and OnCookingFailed resets it.
        /// </summary>
        private Task _endOfCookingTask = Task.CompletedTask;

        private IEnumerable<IDisposable> _leaderBoardFriendTipsSubscriptions;

        /// <summary>
        /// Reentrancy guard: while one ShowTips loop runs, later calls return at once, and the
        /// running loop picks up their queued tips.
        /// </summary>
        private bool _showTipsForbidden;

        public ChefMainPageTipsController(
            ChefEventAggregator eventAggregator,
            ChefSession chefSession,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IChefResourcesPathResolver pathResolver,
            IChefMainPageTipViewFactory tipViewFactory,
            IIxtalorMessagingListener ixtalorMessagingListener,
            IChefNavigationHolder chefNavigationHolder,
            ChefSettings chefSettings,
            IChefAnalytics chefAnalytics,
            INotificationService notificationService)
        {
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _tipViewFactory = tipViewFactory;
            _ixtalorMessagingListener = ixtalorMessagingListener;
            _chefNavigationHolder = chefNavigationHolder;
            _chefSettings = chefSettings;
            _chefAnalytics = chefAnalytics;
            _notificationService = notificationService;
            _tipsResourcePath = pathResolver.GetMainPageTipPath(_chefSession.Id, ChefMainPageTipType.MidTierGift);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // KitchenOpened will not fire for a kitchen already open at start, so the
            // subscriptions are added here in that case.
            if (_chefNavigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                AddKitchenTipsSubscriptions();
            }

            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.CookingStarted.Subscribe(OnCookingStarted);
            _eventAggregator.CookingFailed.Subscribe(OnCookingFailed);
            _eventAggregator.KitchenOpened.Subscribe(OnKitchenOpened);
            _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
        }

        protected override void OnStop()
        {
            CancelCurrentTips();

            RemoveKitchenTipsSubscriptions();

            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.CookingStarted.Unsubscribe(OnCookingStarted);
            _eventAggregator.CookingFailed.Unsubscribe(OnCookingFailed);
            _eventAggregator.KitchenOpened.Unsubscribe(OnKitchenOpened);
            _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
        }

        protected override void OnDispose()
        {
        }

        private async void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            // Other update modes are ignored. Only received cook data adds the session's tier
            // tips.
            if (mode == ChefDataUpdatedEventMode.CookDataReceived)
            {
                _chefSession.UserTier.Tips.ForEach(_tipsToShow.Enqueue);

                if (_tipsToShow.Count > 0)
                {
                    DownloadResources();
                }

                CreateTipsTokenIfNeeded();
                // Tips are held back until the cooking flow ends, so they do not show during the
                // cooking animation.
                await _endOfCookingTask;
                ShowTips();
            }
        }

        private void OnCookingStarted()
        {
            // A new cooking run drops pending tips and the old token before creating the token
            // that the end-of-cooking wait is tied to.
            CancelCurrentTips();

            _showTipsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _endOfCookingTask = TaskUtils.FromEventSafe(
                e => _eventAggregator.CookingFlowEnded.Subscribe(e),
                e => _eventAggregator.CookingFlowEnded.Unsubscribe(e),
                _showTipsTokenSource.Token);
        }

        private void OnCookingFailed()
        {
            CancelCurrentTips();
            // Without this reset, tips queued later would wait on a cooking flow that will never
            // end.
            _endOfCookingTask = Task.CompletedTask;
        }

        private void OnKitchenOpened()
        {
            AddKitchenTipsSubscriptions();
        }

        private void AddKitchenTipsSubscriptions()
        {
            // The null-or-empty check prevents a second pair of subscriptions when both OnStart
            // and KitchenOpened call this.
            if (_chefSettings.ChefLeaderBoardEnabled && _leaderBoardFriendTipsSubscriptions.IsNullOrEmpty())
            {
                _leaderBoardFriendTipsSubscriptions = new IDisposable[]
                {
                    _ixtalorMessagingListener.Subscribe<ChefLeaderBoardClosestFriendTipMessageDto>(
                        LeaderBoardClosestFriendTipMessageType,
                        OnLeaderBoardClosestFriendTipReceived),
                    _ixtalorMessagingListener.Subscribe<ChefLeaderBoardFriendTipMessageDto>(
                        LeaderBoardFriendTipMessageType,
                        OnLeaderBoardPassedFriendTipReceived)
                };
            }
        }

        private void RemoveKitchenTipsSubscriptions()
        {
            if (!_leaderBoardFriendTipsSubscriptions.IsNullOrEmpty())
            {
                _leaderBoardFriendTipsSubscriptions.DisposeAll();
                // Set to null so a later AddKitchenTipsSubscriptions sees no subscriptions and
                // subscribes again.
                _leaderBoardFriendTipsSubscriptions = null;
            }
        }

        private async void OnLeaderBoardClosestFriendTipReceived(ChefLeaderBoardClosestFriendTipMessageDto closestFriendTipDto)
        {
            _tipsToShow.Enqueue(new ChefTipLeaderBoardClosestFriendModel(ChefMainPageTipType.LeaderBoardClosestFriend,
                            closestFriendTipDto.friendName, closestFriendTipDto.chefPoints));

            // Fire-and-forget, because the handler is async void. If a display loop is already
            // running, ShowTips returns and that loop shows this tip.
            await ShowTipsAsync();
        }

        private async void OnLeaderBoardPassedFriendTipReceived(ChefLeaderBoardFriendTipMessageDto friendTipDto)
        {
            _tipsToShow.Enqueue(new ChefTipLeaderBoardFriendModel(ChefMainPageTipType.LeaderBoardFriend,
                            friendTipDto.friendName));

            await ShowTipsAsync();
        }

        private async Task ShowTipsAsync()
        {
            // Prefetches the MidTierGift tip content even for leaderboard tips, since this path is
            // the only one the controller downloads.
            DownloadResources();
            CreateTipsTokenIfNeeded();
            await _endOfCookingTask;
            ShowTips();
        }

        private void CreateTipsTokenIfNeeded()
        {
            // Linked to StopToken, so stopping the controller also cancels any tip that is
            // showing.
            if (_showTipsTokenSource == null)
            {
                _showTipsTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            }
        }

        private void OnKitchenClosing()
        {
            CancelCurrentTips();

            RemoveKitchenTipsSubscriptions();
        }

        private void CancelCurrentTips()
        {
            // The queue is cleared before the token is cancelled, so a running loop that checks
            // the token finds nothing left to show.
            _tipsToShow.Clear();

            if (_showTipsTokenSource != null)
            {
                _showTipsTokenSource.Cancel();
                _showTipsTokenSource.Dispose();
                // Set to null so the next CreateTipsTokenIfNeeded or OnCookingStarted builds a
                // fresh, uncancelled source.
                _showTipsTokenSource = null;
            }
        }

        private void DownloadResources()
        {
            _downloadRemoteResourceCommand.BeginDownload(_tipsResourcePath.GetContentNodeKey(), DownloadSettings.Default);
        }

        private async void ShowTips()
        {
            if (_showTipsForbidden)
            {
                return;
            }

            _showTipsForbidden = true;

            // Needed because CancelCurrentTips may have cleared the source while this call was
            // waiting on the end of cooking.
            CreateTipsTokenIfNeeded();

            // Notifications of type Bsn stay disabled until the queue is drained or the loop
            // breaks on cancellation.
            using (_notificationService.Disable(NotificationType.Bsn))
            {
                // The token is read once, so a source replaced during the loop does not affect it.
                // Only cancelling this token stops the loop.
                var token = _showTipsTokenSource.Token;
                while (_tipsToShow.Count > 0)
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    // Tips run one after another: each is created, shown, held for its duration
                    // and hidden before the next is taken from the queue.
                    await ShowTipAsync(_tipsToShow.Dequeue(), token);
                }
            }

            // Cleared only after the loop ends, so a ShowTips call during the loop returns without
            // showing anything.
            _showTipsForbidden = false;
        }

        private async Task ShowTipAsync(ChefTipBaseModel tipModel, CancellationToken token)
        {
            var tipViewResult = await _tipViewFactory.CreateAsync(tipModel, token);
            // A cancelled creation returns before any handler or canvas child is added, so there
            // is nothing to undo.
            if (tipViewResult.IsCancelled)
            {
                return;
            }

            var tipView = tipViewResult.Result;
            tipView.Clicked += OnTipClicked;

            Canvas.AddChild(tipView);

            // Disposing this scope removes the view and its click handler on every exit path,
            // including the early return after cancellation.
            using (new DisposableSource(() =>
            {
                Canvas.RemoveChild(tipView);
                tipView.Clicked -= OnTipClicked;
            }))
            {
                await tipView.ShowAsync();

                if (token.IsCancellationRequested)
                {
                    // The impression is not counted for a tip cancelled while its show transition
                    // was running.
                    return;
                }

                Impression(tipModel);

                // Animate is async void, so the progress animation runs while the display wait
                // below counts down.
                tipView.Animate();

                await MonosyneTimer.WaitSafeAsync(tipModel.ShowDurationMs, Canvas.GetFramePulse(), token);

                // The hide transition is skipped once the controller is no longer alive, and the
                // view is still removed when the scope ends.
                if (IsControllerAlive)
                {
                    await tipView.HideAsync();
                }
            }
        }

        void Impression(ChefTipBaseModel tipModel)
        {
            // Only the closest-friend tip sends an analytics event. Other tip types record
            // nothing.
            switch (tipModel.Type)
            {
                case ChefMainPageTipType.LeaderBoardClosestFriend:
                    _chefAnalytics.SendLeaderBoardClosestFriendTipOpened(_chefSession.Id);
                    break;
            }
        }

        private void OnTipClicked(IChefMainPageTipView tip)
        {
            switch (tip)
            {
                // The type pattern also matches subclasses of
                // ChefMainPageLeaderBoardFriendTipView. Clicks on other tip views do nothing.
                case ChefMainPageLeaderBoardFriendTipView _:
                    // The tab is set before the open request is raised, so the leaderboard opens
                    // on the Friends tab.
                    _chefSession.CurrentLeaderBoardTab = ChefLeaderBoardTabType.Friends;
                    _eventAggregator.LeaderBoardOpenRequested.Raise();
                    break;
            }
        }
    }
}
