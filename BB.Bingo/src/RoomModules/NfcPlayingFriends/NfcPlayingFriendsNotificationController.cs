/*
 * Queues friend-joined notifications for users entering the room and shows them one at a time
 * through the notification service, keeping them out of bingo rounds. OnStart loads the online
 * friend ids and subscribes to room events, and OnStop removes the same subscriptions. Join events
 * add a user model to _pendingUserModels under _semaphore and enqueue a ShowNotificationAsync
 * entry, while leave events drop the model. Each entry waits for the previous cooldown and
 * re-queues itself while _inRound is set. It then takes the first pending model whose id is in the
 * online list, shows its view and starts the next cooldown. The round timer and round start
 * disable the notification type, and an after-round flow step releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.NfcPlayingFriends.Common;
using BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication;
using BB.Bingo.RoomModules.NfcPlayingFriends.Views;
using BB.Features.Communication;
using BB.Features.FeaturedSystem;
using BB.Features.InGameNotifications;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using Core;
using Monosyne.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.NfcPlayingFriends
{
  internal class NfcPlayingFriendsNotificationController : ModuleControllerBase
  {
    public override bool HasFastInitialization => true;

    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly INotificationService _notificationService;
    /// <summary>
    /// Users waiting for a notification. The join and leave handlers write it and
    /// ShowNotificationAsync reads it, always under _semaphore.
    /// </summary>
    private readonly List<BingoUserDataModel> _pendingUserModels = new();
    private readonly SemaphoreSlim _semaphore = new(1);
    private readonly INfcPlayingFriendsViewsFactory _nfcPlayingFriendsViewsFactory;
    private readonly INfcPlayingFriendsInfoProvider _nfcPlayingFriendsInfoProvider;
    private readonly INfcPlayingFriendsCommunicationService _nfcPlayingFriendsCommunicationService;
    private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
    private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
    private readonly GameSession _gameSession;
    private readonly IFeaturedSystemViewContext _featuredSystemViewContext;

    /// <summary>
    /// Ids as strings, compared against user_data_id.ToString(). The list is replaced whole on each
    /// successful fetch and kept as it is when a fetch fails or is cancelled.
    /// </summary>
    private List<string> _onlineUserIds = new();
    /// <summary>
    /// Set when the notification type is disabled, before or at round start, and cleared when the
    /// round summary starts. While it is set, ShowNotificationAsync re-queues instead of showing.
    /// </summary>
    private bool _inRound;
    /// <summary>
    /// Handle returned by INotificationService.Disable; disposing it ends that disable.
    /// </summary>
    private IDisposable _roundNotificationsDisposable;
    /// <summary>
    /// Cooldown after the last shown notification. It starts completed so the first entry does not
    /// wait.
    /// </summary>
    private Task _waitNextNotificationTask = Task.CompletedTask;

    public NfcPlayingFriendsNotificationController(BingoEventAggregator bingoEventAggregator,
        INotificationService notificationService,
        INfcPlayingFriendsViewsFactory nfcPlayingFriendsViewsFactory,
        INfcPlayingFriendsInfoProvider nfcPlayingFriendsInfoProvider,
        INfcPlayingFriendsCommunicationService nfcPlayingFriendsCommunicationService,
        IBingoRoomFlowBuilder bingoRoomFlowBuilder,
        IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
        GameSession gameSession,
        IFeaturedSystemViewContext featuredSystemViewContext)
    {
      _bingoEventAggregator = bingoEventAggregator;
      _notificationService = notificationService;
      _nfcPlayingFriendsViewsFactory = nfcPlayingFriendsViewsFactory;
      _nfcPlayingFriendsInfoProvider = nfcPlayingFriendsInfoProvider;
      _nfcPlayingFriendsCommunicationService = nfcPlayingFriendsCommunicationService;
      _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
      _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
      _gameSession = gameSession;
      _featuredSystemViewContext = featuredSystemViewContext;
    }

    protected override void OnInitialize()
    {
      SetViewContext(_featuredSystemViewContext.ViewContext);
    }

    protected override async void OnStart()
    {
      // The friend list is fetched before subscribing, so join events that arrive during the fetch
      // are not handled.
      var onlineIdsResult = await _nfcPlayingFriendsCommunicationService
        .GetOnlineFriendsIdsAsync(StopToken);

      if (onlineIdsResult.IsCompleted)
      {
        _onlineUserIds = onlineIdsResult.Result.ToList();
      }

      _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(UpdateOnlineFriends);
      _bingoEventAggregator.Service.UserJoinRoom.Subscribe(OnUserJoinRoom);
      _bingoEventAggregator.Service.UserLeftRoom.Subscribe(OnUserLeftRoom);

      _bingoEventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);

      _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarted);
      _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
    }

    protected override void OnStop()
    {
      _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(UpdateOnlineFriends);
      _bingoEventAggregator.Service.UserJoinRoom.Unsubscribe(OnUserJoinRoom);
      _bingoEventAggregator.Service.UserLeftRoom.Unsubscribe(OnUserLeftRoom);
      _bingoEventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);

      _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarted);
      _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
    }

    protected override void OnDispose()
    {
      // The disable handle is held until the after-round flow step releases it and clears it.
      _roundNotificationsDisposable.DisposeIfNotNull();
    }

    private async void OnUserJoinRoom(BingoUserDataModel userModel)
    {
      using (await _semaphore.LockSafeAsync(StopToken))
      {
        var id = userModel.friend_user_id;
        // Only a joining user whose friend_user_id equals the local user's id is queued; null or
        // empty ids are ignored.
        if (id.IsNullOrEmpty() || id != _gameSession.UserProfile.UserId)
        {
          return;
        }

        _pendingUserModels.Add(userModel);
        // One entry is added per accepted join. An entry shows whichever pending online friend
        // comes first, which is not always this one.
        _notificationService.AddNotification(NotificationType.NfcInGameNotification, ShowNotificationAsync);
      }
    }

    private async void OnUserLeftRoom(BingoUserDataModel userModel)
    {
      using (await _semaphore.LockSafeAsync(StopToken))
      {
        if (IsControllerDead)
        {
          return;
        }

        // Matches by user_data_id. If no model matches, FirstOrDefault yields null and Remove
        // leaves the list unchanged.
        var itemToRemove = _pendingUserModels.FirstOrDefault(model => model.user_data_id == userModel.user_data_id);
        _pendingUserModels.Remove(itemToRemove);
      }
    }

    private async Task ShowNotificationAsync(CancellationToken token)
    {
      // Waits out the cooldown started by the previously shown notification before doing anything
      // else.
      await _waitNextNotificationTask;
      if (IsControllerDead)
      {
        return;
      }

      if (_inRound)
      {
        // During a round the entry puts a new copy of itself back in the service queue and ends,
        // so the join is retried later instead of dropped.
        _notificationService.AddNotification(NotificationType.NfcInGameNotification, ShowNotificationAsync);
        return;
      }

      // The work ends on either a controller stop or a cancellation from the notification service.
      using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token);
      var cancellationToken = linkedTokenSource.Token;
      BingoUserDataModel model;
      using (await _semaphore.LockSafeAsync(cancellationToken))
      {
        if (cancellationToken.IsCancellationRequested)
        {
          return;
        }

        // Example: with _onlineUserIds ["42"] and pending models with user_data_id 7 then 42, the
        // model with 42 is chosen and 7 stays queued.
        model = _pendingUserModels.FirstOrDefault(m => _onlineUserIds.Contains(m.user_data_id.ToString()));

        // The first queued friend found in the online list is taken; friends not in the list stay
        // queued, and if none is online this entry ends without showing anything.
        if (model == null)
        {
          return;
        }

        _pendingUserModels.Remove(model);
      }

      var viewResult = await CreateJoinNotificationViewAsync(model, cancellationToken);
      if (viewResult.IsCompleted)
      {
        var view = viewResult.Result;
        // The using blocks unwind in reverse order: first the context lock is released, then the
        // view is removed from the canvas, then the view is disposed.
        var viewDisposable = new DisposableSource(view.Dispose);
        view.SetDisplayTime(_nfcPlayingFriendsInfoProvider.ShowDurationSec);
        using (viewDisposable)
        {
          using (AddToCanvas(view))
          {
            // The view context lock is held for the whole show, including the wait for the view to
            // close.
            using (await ViewContext.LockAsync(cancellationToken))
            {
              if (cancellationToken.IsCancellationRequested)
              {
                return;
              }
              // The impression is sent only once the lock is taken, and before the view starts
              // showing.
              _bingoSocialRelationsAnalytics.SendFriendJoinedNotificationImpression();
              await view.ShowAsync(cancellationToken);
              if (IsControllerDead)
              {
                return;
              }

              // The next cooldown starts only after this view has closed. It is awaited by the
              // next entry at the top of this method, not here. Example: a
              // CountdownAfterNotificationSec of 5 s gives 5000 ms.
              _waitNextNotificationTask = MonosyneTimer.WaitSafeAsync(
                (float)_nfcPlayingFriendsInfoProvider.CountdownAfterNotificationSec.TotalMilliseconds,
                Canvas.Game.FramePulse,
                cancellationToken);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns a result with no value when the view cannot be created. Otherwise it fills the view
    /// with the user's name, avatar and frame.
    /// </summary>
    private async Task<OperationResult<INfcJoinFriendNotificationView>> CreateJoinNotificationViewAsync(
        BingoUserDataModel model, CancellationToken token)
    {
      var result = await _nfcPlayingFriendsViewsFactory.CreateFriendJoinNotificationViewAsync(token);
      if (result.IsCompleted)
      {
        var userAvatar = UserAvatarConverter.ToModel(model.avatar);
        var view = result.Result;
        // user_frame must be an integer string, because int.Parse throws on anything else.
        view.Setup(model.user, userAvatar, int.Parse(model.user_frame));
        return new OperationResult<INfcJoinFriendNotificationView>(view);
      }

      return new OperationResult<INfcJoinFriendNotificationView>();
    }
    
    /// <summary>
    /// Adds the view to the canvas and returns a handle whose disposal removes it again.
    /// </summary>
    private IDisposable AddToCanvas(IContentView view)
    {
      Canvas.AddChild(view);
      return new DisposableSource(() => Canvas.RemoveChild(view));
    }

    /// <summary>
    /// Refreshes the online list after every end-of-round flow. A failed or cancelled fetch keeps
    /// the previous list.
    /// </summary>
    private async void UpdateOnlineFriends()
    {
      var onlineIdsResult = await _nfcPlayingFriendsCommunicationService
        .GetOnlineFriendsIdsAsync(StopToken);

      if (onlineIdsResult.IsCompleted)
      {
        _onlineUserIds = onlineIdsResult.Result.ToList();
      }
    }

    private void OnRoundTimerUpdate(int time)
    {
      // Example: with DisableBeforeRoundCountdownSec of 10 s, timer values of 10 and below disable
      // notifications. The _inRound check stops this from repeating on each later tick.
      if (!_inRound && time <= _nfcPlayingFriendsInfoProvider.DisableBeforeRoundCountdownSec.TotalSeconds)
      {
        DisableNotifications();
      }
    }

    /// <summary>
    /// Only the first call in a round takes a disable handle, so at most one is held; later calls
    /// just keep _inRound set.
    /// </summary>
    private void DisableNotifications()
    {
      if (!_inRound)
      {
        _roundNotificationsDisposable = _notificationService.Disable(NotificationType.NfcInGameNotification);
      }

      _inRound = true;
    }

    private void OnRoundSummaryStarted()
    {
      // Clearing _inRound lets queued entries pass the re-queue check. The notification type stays
      // disabled until the after-round step disposes the handle.
      _inRound = false;
    }

    /// <summary>
    /// Disables notifications in case the countdown path did not. It also registers an after-round
    /// flow step, at the EnableTeamsNotifications priority, that releases the disable handle.
    /// </summary>
    private void OnRoundStarted()
    {
      DisableNotifications();
      _bingoRoomFlowBuilder
        .AfterRoundFlowBuilder
        .WithVoid(
          (_, _) =>
          {
            OnRoundSummaryFlowEnds();
          }, AfterRoundFlowStepPriority.EnableTeamsNotifications);
    }

    private void OnRoundSummaryFlowEnds()
    {
      // Clearing the field keeps OnDispose from disposing a handle that is already released.
      _roundNotificationsDisposable.DisposeIfNotNull();
      _roundNotificationsDisposable = null;
    }
  }
}
