/*
 * Runs the bingo points popup from creation to close. OnStart awaits the view from the views
 * factory and gives up quietly if that was cancelled or the controller died meanwhile. Otherwise
 * it subscribes to the service, the view and the countdown, starts the countdown, fills the view
 * and awaits the popup show. Every refresh recomputes bag states, the progress bar, the text and
 * the collect button from the service's current BingoPointsInfo. Collect requests run through a
 * network execution strategy under a spinner, then play the bag animation and refresh. OnStop
 * removes the subscriptions made in OnStart, disposes the view and stops the countdown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.BingoPoints.View;
using BB.Features.ErrorHandling;
using BB.Features.InviteFriends;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;
using BB.Features.FeaturedSystem.Triggering;
using BB.Commands;

namespace BB.Features.BingoPoints
{
    public class BingoPointsController : ControllerWithResultBase<Unit>
    {
        private readonly IBingoPointsService _bingoPointsService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICountdown _countdown;

        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IBingoPointsViewsFactory _viewsFactory;


        /// <summary>
        /// Interval end the countdown was last started for; UpdateCountdown compares it with the
        /// service's value to decide whether to restart.
        /// </summary>
        private DateTime _rewardsIntervalEndTime;

        private IBingoPointsView _bingoPointsView;
        /// <summary>
        /// Cleared by OnInviteFriends so the end of the popup show does not complete the controller
        /// in OnStart; the invite path completes it itself after the friends panel call returns.
        /// </summary>
        private bool _completeControllerWhenViewWasClosed = true;

        public BingoPointsController(
            IBingoPointsService bingoPointsService,
            IOverlayFactory overlayFactory,
            IOpenFriendsPanelCommand openFriendsPanelCommand,
            IShowPopupCommand showPopupCommand,
            ICountdown countdown,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IBingoPointsViewsFactory viewsFactory)
        {
            _bingoPointsService = bingoPointsService;
            _overlayFactory = overlayFactory;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _showPopupCommand = showPopupCommand;
            _countdown = countdown;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _viewsFactory = viewsFactory;
        }

        /// <summary>
        /// Read from the service on every access, so each refresh uses the latest info rather than
        /// a copy taken at start.
        /// </summary>
        private BingoPointsInfo BingoPointsInfo => _bingoPointsService.BingoPointsInfo;

        public override bool HasFastInitialization => true;


        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await _viewsFactory.CreateBingoPointsPopupAsync(StopToken);
            // If the view load was cancelled or the controller died while awaiting, any view that
            // was created is disposed and the controller cancelled before anything is subscribed,
            // leaving _bingoPointsView null for OnStop.
            if(viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                Cancel();
                return;
            }

            _bingoPointsView = viewResult.Result;

            _bingoPointsService.BingoPointsUpdated += OnBingoPointsUpdated;

            _bingoPointsView.CollectReward += OnCollectReward;
            _bingoPointsView.CollectAllRewards += OnCollectAllRewards;
            _bingoPointsView.InviteFriends += OnInviteFriends;

            // Started and Updated share one handler, so the timer text is written on start as well
            // as on each tick.
            _countdown.Started += OnCountdownUpdated;
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;

            // StartCountdown records the interval end that later service updates are compared
            // against.
            StartCountdown();
            SetViewInfo();
            // Once the show call returns, the flag decides whether the controller completes here
            // or whether OnInviteFriends does.
            await _showPopupCommand.ShowPopupAsync(this, _bingoPointsView, ShowingBehaviors.DefaultNoTapOutside);
            if (_completeControllerWhenViewWasClosed)
            {
                Complete(Unit.Nothing);
            }
        }

        protected override void OnStop()
        {
            _bingoPointsService.BingoPointsUpdated -= OnBingoPointsUpdated;

            // The view is null when OnStart stopped early, so its handlers and disposal are
            // skipped then.
            if (_bingoPointsView != null)
            {
                _bingoPointsView.CollectReward -= OnCollectReward;
                _bingoPointsView.CollectAllRewards -= OnCollectAllRewards;
                _bingoPointsView.InviteFriends -= OnInviteFriends;
                _bingoPointsView.Dispose();
            }

            _countdown.Started -= OnCountdownUpdated;
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            // Stopped after the handlers are removed, so any stop notification it raises does not
            // reach OnCountdownStopped and trigger a service refresh.
            _countdown.Stop();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// A service update may move the rewarding interval end; the countdown restarts only then,
        /// and all bags are redrawn.
        /// </summary>
        private void OnBingoPointsUpdated(BingoPointsInfo _)
        {
            UpdateCountdown();
            SetViewInfo();
        }

        private async void OnInviteFriends()
        {
            // Cleared before the view is cancelled, so OnStart does not complete the controller
            // when the popup ends; completion waits for the friends panel call.
            _completeControllerWhenViewWasClosed = false;
            _bingoPointsView.Cancel();

            await _openFriendsPanelCommand.OpenFriendsPanelAsync(this, PredefinedTriggeringParams.DenyOpenInviteFriendsInBingoPoints, InvitePopupTab.InviteFriendsTab, "PopupFriendPoints");

            Complete(Unit.Nothing);
        }

        private async void OnCollectAllRewards()
        {
            // Selects the bags that are available but not yet collected and sends all their ids in
            // one collect request.
            var notCollected = BingoPointsInfo.RewardItems.Where(x => x.IsAvailableToCollect && !x.IsCollected).ToList();
            await CollectRewardsAsync(notCollected.Select(x => x.Id).ToArray());
        }

        private async void OnCollectReward(int rewardId)
        {
            await CollectRewardsAsync(new[] { rewardId });
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            // The timer text is written only once every reward is collected; while rewards remain,
            // ticks leave the view untouched.
            if (BingoPointsInfo.AllRewardsCollected)
            {
                _bingoPointsView.SetCountdown(timeSpan);
            }
        }

        /// <summary>
        /// When the interval runs out, the service is asked to refresh its info.
        /// </summary>
        private void OnCountdownStopped(TimeSpan _)
        {
            _bingoPointsService.UpdateBingoPointsInfo();
        }

        /// <summary>
        /// Share of the current segment already earned: 30 points remaining in a 100-point segment
        /// gives 1 - 30/100 = 0.7.
        /// </summary>
        private static float GetSegmentProgressPercentage(BingoPointsRewardItemInfo firstNotCollectedItem, int pointsInSegment)
        {
            return 1f - ((float)firstNotCollectedItem.RemainingPoints / pointsInSegment);
        }

        private async Task CollectRewardsAsync(int[] rewardIds)
        {
            // The spinner and the child view context used for error popups both exist only for the
            // network call and are disposed before the animation plays.
            using(_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using(var windowContext = ViewContext.CreateChild())
            {
                // The strategy shows a connection-lost popup when there is no internet, and an
                // error popup for recoverable exceptions tied to the service's collect error code,
                // both in the child context.
                var strategy = _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(windowContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(_bingoPointsService.CollectRewardsErrorCode, windowContext, StopToken)
                    .Build();
                // A cancelled result closes the whole popup and skips the animation and the
                // refresh.
                if((await strategy.ExecuteAsync(() => _bingoPointsService.CollectRewardsAsync(rewardIds, StopToken), StopToken)).IsCancelled)
                {
                    _bingoPointsView.DoClose(Unit.Nothing);
                    return;
                }
            }

            // After the animation, only the requested bags are redrawn; progress, text and button
            // are still recomputed from all items.
            await _bingoPointsView.PlayCollectingAnimationAsync(rewardIds);
            SetViewInfo(rewardIds);
        }

        private void SetViewInfo()
        {
            // A full refresh passes every item's id, so every bag is redrawn.
            SetViewInfo(BingoPointsInfo.RewardItems.SelectArray(r => r.Id));
        }

        private void SetViewInfo(int[] rewardIds)
        {
            SetBagsState(rewardIds);
            SetProgress();

            // With every reward collected, the button goes inactive and the remaining-points text
            // is hidden; otherwise both follow the item states.
            if (BingoPointsInfo.AllRewardsCollected)
            {
                _bingoPointsView.InactivateCollectButton();
                _bingoPointsView.HideRemainingPoints();
            }
            else
            {
                SetTextPlaceholderState();
                SetCollectButtonState();
            }
        }

        private void SetCollectButtonState()
        {
            // Active while at least one bag is available and not yet collected.
            if (BingoPointsInfo.RewardItems.Any(x => !x.IsCollected && x.IsAvailableToCollect))
            {
                _bingoPointsView.ActivateCollectButton();
            }
            else
            {
                _bingoPointsView.InactivateCollectButton();
            }
        }

        private void SetTextPlaceholderState()
        {
            // Takes the first item in list order that still needs points; when none does, the
            // all-bags-reached text replaces the count.
            int remainingPoints = BingoPointsInfo.RewardItems.FirstOrDefault(x => x.RemainingPoints > 0)?.RemainingPoints ?? 0;

            if (remainingPoints == 0)
            {
                _bingoPointsView.SetAllBagsReachedText();
            }
            else
            {
                _bingoPointsView.ShowRemainingPoints(remainingPoints);
            }
        }

        private void SetBagsState(int[] rewardIds)
        {
            // Each selected item takes one of three states: collected wins over available, and
            // only an available bag gets its reward amount written.
            foreach (var rewardItem in BingoPointsInfo.RewardItems.Where(r => r.Id.In(rewardIds)))
            {
                if (rewardItem.IsCollected)
                {
                    _bingoPointsView.MarkBagAsCollected(rewardItem.Id);
                }
                else if (rewardItem.IsAvailableToCollect)
                {
                    _bingoPointsView.ActivateRewardBag(rewardItem.Id);
                    _bingoPointsView.SetBagReward(rewardItem.Id, rewardItem.Amount);
                }
                else
                {
                    _bingoPointsView.InactivateRewardBag(rewardItem.Id);
                }
            }
        }

        private void SetProgress()
        {
            var rewardBags = BingoPointsInfo.RewardItems;
            var count = rewardBags.Length;
            // Each bag is an equal share of 100, e.g. 5 bags give 20 each; an empty list gives 0
            // instead of dividing by zero.
            var totalPercentage = count > 0 ? 100d / (count * 1d) : 0d;

            // Every item flagged available counts as a full share, whether or not it is collected.
            var collectedBags = rewardBags.Count(x => x.IsAvailableToCollect);
            var progress = collectedBags * totalPercentage;

            // The first item still needing points adds a partial share: with 5 bags and 2
            // available the base is 40; if that item needs 200 points, the previous one 100, and
            // 30 remain, the segment is 100, the fraction 0.7, and 40 + 20 × 0.7 = 54.
            var firstNotCollectedItem = rewardBags.FirstOrDefault(x => x.RemainingPoints > 0);
            if (firstNotCollectedItem != null)
            {
                var previousRewardBag = GetPreviousRewardBag(firstNotCollectedItem);
                // The first bag's segment starts at zero points, every later one at the previous
                // bag's threshold.
                var pointsInSegment = previousRewardBag == null
                    ? firstNotCollectedItem.PointsToCollect
                    : firstNotCollectedItem.PointsToCollect - previousRewardBag.PointsToCollect;

                var percentage = GetSegmentProgressPercentage(firstNotCollectedItem, pointsInSegment);
                progress += totalPercentage * percentage;
            }

            // Rounded to two decimals and shown against a maximum of 100.
            _bingoPointsView.SetProgressInfo((float)Math.Round(progress, 2), 100);
        }

        private BingoPointsRewardItemInfo GetPreviousRewardBag(BingoPointsRewardItemInfo currentItem)
        {
            var bags = BingoPointsInfo.RewardItems;
            var index = bags.ToList().IndexOf(currentItem);

            // Index 0 and not found (-1) both yield null, so the first bag has no predecessor.
            if (index <= 0)
            {
                return null;
            }

            return bags[index - 1];
        }

        private void UpdateCountdown()
        {
            // Restarts only when the service reports a different interval end, so ordinary updates
            // do not reset a running timer.
            if (_rewardsIntervalEndTime != BingoPointsInfo.RewardingIntervalEnd)
            {
                _countdown.Reset();
                StartCountdown();
            }
        }

        private void StartCountdown()
        {
            _rewardsIntervalEndTime = BingoPointsInfo.RewardingIntervalEnd;
            var serverTime = Time.Now;
            var timeLeft = _rewardsIntervalEndTime - serverTime;

            // An end time already reached leaves the countdown unstarted.
            if (timeLeft > TimeSpan.Zero)
            {
                _countdown.Start(_rewardsIntervalEndTime);
            }
        }
    }
}
