/*
 * Sends a gift request to friends and then posts it to the feed. ExecuteAsync stores the item's
 * message type, body, reward and id in fields. ShareWithFriendsAsync sends the request under a
 * spinner overlay. HandleResultAsync then shares a feed post. If the post fails, it removes the
 * message exclusion and the inbox timer; otherwise it may instrument the message and shows a
 * notification. Each network call runs through its own execution strategy builder. When request
 * gifts are unsupported, the session is closed with a social login reason instead. A second
 * ExecuteAsync before the first ends replaces the request fields.
 */
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.InGameNotifications;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Session;
using Core;
using DynamicConfig;
using XLog;

namespace BB.Features.ShareWithFriends
{
  class OpenShareWithFriendsPopupCommand : IOpenShareWithFriendsPopupCommand
  {
    /// <summary>
    /// These codes are passed to the execution strategies for their error popups or ignore rules,
    /// or compared with command statuses in HandleResultAsync.
    /// </summary>
    private const int ShareErrorCode = 616;
    private const int FailToInstrumentMessageErrorCode = 692;

    private const int FailToRemoveMessageExclusionErrorCode = 691;
    private const int FriendsCantReceiveGiftErrorCode = 1403;
    private const int RecipientQuotaReachedErrorCode = 461;

    /// <summary>
    /// Filled with the user name, the possessive determiner and the item name. For example,
    /// UserName "Player1", determiner "their" and item "Lamp" give "Player1 wants you to send their
    /// Lamp."
    /// </summary>
    private const string RequestCollectionBodyFormat = "{0} wants you to send {1} {2}.";
    private readonly GameSession _gameSession;
    private readonly IGiftCenterApi _giftCenterApi;
    private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
    private readonly IFeedpostSharingCommand _feedpostSharingCommand;
    private readonly IOverlayFactory _overlayFactory;
    private readonly IErrorHandler _errorHandler;
    private readonly static XLog.Logger Log = XLog.LogManager.Default.GetLogger("OpenShareWithFriendsPopupCommand");
    private readonly IInboxTimersRepository _inboxTimersRepository;
    private readonly IGiftCenterSettings _giftCenterSettings;
    private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
    private readonly ISessionEventAggregator _sessionEventAggregator;
    
    private readonly INetworkExecutionStrategyBuilder _shareExecutionStrategyBuilder;
    private readonly INetworkExecutionStrategyBuilder _removeExclusionExecutionStrategyBuilder;
    private readonly INetworkExecutionStrategyBuilder _instrumentMessageExecutionStrategyBuilder;

    private readonly bool _shouldSendInstrumentation;

    /// <summary>
    /// Per-request state written by ExecuteAsync and read later by ShareAsync and
    /// HandleResultAsync.
    /// </summary>
    private string _body;
    private int _id;
    private MessageType _message;
    private RewardType _reward;

    public OpenShareWithFriendsPopupCommand(
      GameSession gameSession,
      IGiftCenterApi giftCenterApi,
      IInGameNotificationsFacade inGameNotificationsFacade,
      System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
      IFeedpostSharingCommand feedpostSharingCommand,
      IOverlayFactory overlayFactory,
      IErrorHandler errorHandler,
      IInboxTimersRepository inboxTimersRepository,
      IGiftCenterSettings giftCenterSettings,
      IDynamicConfig dynamicConfig,
      ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
      ISessionEventAggregator sessionEventAggregator
    )
    {
      _gameSession = gameSession;
      _giftCenterApi = giftCenterApi;
      _inGameNotificationsFacade = inGameNotificationsFacade;
      _feedpostSharingCommand = feedpostSharingCommand;
      _overlayFactory = overlayFactory;
      _errorHandler = errorHandler;
      _inboxTimersRepository = inboxTimersRepository;
      _giftCenterSettings = giftCenterSettings;
      _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
      _sessionEventAggregator = sessionEventAggregator;
      
      // Each network call gets a separate builder from the factory, so the share, remove-exclusion
      // and instrument chains configure different instances.
      _shareExecutionStrategyBuilder = executionStrategyBuilderFactory();
      _removeExclusionExecutionStrategyBuilder = executionStrategyBuilderFactory();
      _instrumentMessageExecutionStrategyBuilder = executionStrategyBuilderFactory();

      // Read once at construction, so a config change only affects commands created afterwards.
      _shouldSendInstrumentation = dynamicConfig.Get<bool>("temporary:send_share_with_friends_instrumentation");
    }

    /// <summary>
    /// Requests collection from friends.
    /// </summary>
    /// <param name="controller">Controller that is responsible for showing the share popup</param>
    /// <param name="item">Requested item</param>
    /// <param name="viewContext">View context to show a popup in</param>
    public Task ExecuteAsync(ControllerBase controller, RequestedItem item, IViewContext viewContext = null)
    {
      // Without request gift support, nothing is sent: a social login is requested by raising
      // CloseSession, and the returned task is already complete.
      if (_giftCenterSettings.SupportsRequestGifts)
      {
        _body = string.Format(RequestCollectionBodyFormat, _gameSession.UserProfile.UserName,
          _gameSession.UserProfile.PossessiveDeterminer, item.Name);
        _id = item.Id;
        _message = MessageType.Request;
        _reward = item.RewardType;
        // A view context passed by the caller is used first; the controller's own context is the
        // fallback when none is given.
        return ShareWithFriendsAsync(controller, viewContext ?? controller.ViewContext);
      }
      var loginData = LoginData.Create(LoginSource.SendGift);
      var reason = Reason.SocialLoginRequested("OpenShareWithFriendsPopupCommand", loginData);
      _sessionEventAggregator.CloseSession.Raise(reason);
      return Task.CompletedTask;
    }

    private async Task ShareWithFriendsAsync(ControllerBase controller, IViewContext viewContext)
    {
      OperationResult<SendMessageResponse> result;
      // The overlay and child context are disposed before the result is handled, so popups from
      // HandleResultAsync do not sit under this spinner. Popups from the share strategy use the
      // child context.
      using (var overlay = _overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
      using (var childViewContext = viewContext.CreateChild())
      {
        // If the controller is stopped before sending, the request is never made.
        if (controller.StopToken.IsCancellationRequested)
        {
          return;
        }
        result = await ShareAsync(childViewContext, controller.StopToken);
      }
      // A stop during the send drops the result without posting or notifying.
      if (!controller.StopToken.IsCancellationRequested)
      {
        await HandleResultAsync(result, controller, viewContext, controller.StopToken);
      }
    }

    private Task<OperationResult<SendMessageResponse>> ShareAsync(IViewContext childViewContext,
      System.Threading.CancellationToken cancellationToken)
    {
      // Quota-reached API errors are set to be ignored. No-internet failures show a
      // connection-lost popup and retry, and other recoverable errors show a popup with
      // ShareErrorCode.
      return _shareExecutionStrategyBuilder
        .IgnoreIf<ApiResponseException>(e => e.ErrorCode == RecipientQuotaReachedErrorCode)
        .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, cancellationToken)
        .ShowErrorPopupIfRecoverableException(ShareErrorCode, childViewContext, cancellationToken)
        .Build<SendMessageResponse>()
        .ExecuteAsync(() => _giftCenterApi.SendMessageAsync(_message, _body, _reward, _id), cancellationToken);
    }

    private Task<OperationResult<GenericMessageResponse>> RemoveExclusionAsync(
      string messageId,
      IViewContext childViewContext,
      System.Threading.CancellationToken cancellationToken)
    {
      // Recoverable failures are ignored under FailToRemoveMessageExclusionErrorCode, and the
      // caller awaits this without reading the result.
      return _removeExclusionExecutionStrategyBuilder
        .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, cancellationToken)
        .IgnoreIfRecoverableException(FailToRemoveMessageExclusionErrorCode)
        .Build<GenericMessageResponse>()
        .ExecuteAsync(() => _giftCenterApi.RemoveExclusionAsync(messageId), cancellationToken);
    }
    
    private Task<OperationResult<GenericMessageResponse>> InstrumentMessageAsync(
      string messageId,
      IViewContext childViewContext,
      System.Threading.CancellationToken cancellationToken)
    {
      return _instrumentMessageExecutionStrategyBuilder
        .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, cancellationToken)
        .IgnoreIfRecoverableException(FailToInstrumentMessageErrorCode)
        .Build<GenericMessageResponse>()
        .ExecuteAsync(() => _giftCenterApi.InstrumentMessageAsync(messageId), cancellationToken);
    }

    private async Task HandleResultAsync(OperationResult<SendMessageResponse> result,
      ControllerBase controller, IViewContext viewContext, System.Threading.CancellationToken cancellationToken)
    {
      // An incomplete result ends the method with no further popup or notification.
      if (result.IsCompleted)
      {
        var response = result.Result;
        // Success needs at least one command, with every command OK. An empty command array goes
        // to the else branch, where no matching error is found and nothing is shown.
        if (response.commands.Length != 0 &&
            response.commands.All(c => c.IsOk))
        {
          // The message id comes from the first command's aggregate. It links the feed post, the
          // exclusion removal and the instrumentation to the sent message.
          var messageId = response.commands.FirstOrDefault()?.aggregate.id;
          using (var overlay = _overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
          {
            // The feed post carries the item id, the reward type as an int, and the message id.
            var isOperationSuccessful = await _feedpostSharingCommand.ExecuteAsync(controller, Feedpost.ItemRequest(_id, (int)_reward, messageId));
            if (cancellationToken.IsCancellationRequested)
            {
              return;
            }

            // When the feed post fails, the message exclusion is removed on the server and the
            // inbox timer for this message type, reward and item is dropped. The method then
            // returns without a notification.
            if (!isOperationSuccessful)
            {
              using (var childViewContext = viewContext.CreateChild())
              {
                await RemoveExclusionAsync(messageId, childViewContext, cancellationToken);
                _inboxTimersRepository.Remove
                  (_message, _reward, _id);
                return;
              }
            }
            
            // Instrumentation is awaited but its result is not checked; the notification follows
            // either way.
            if (_shouldSendInstrumentation)
            {
              using (var childViewContext = viewContext.CreateChild())
              {
                await InstrumentMessageAsync(messageId, childViewContext, cancellationToken);
              }
            }

            ShowNotification(_message);
          }
        }
        else
        {
          // Only a command with FriendsCantReceiveGiftErrorCode status produces an error popup,
          // which shows that command's own message. Other failing statuses end silently.
          var error = response.commands.FirstOrDefault(c => c.status == FriendsCantReceiveGiftErrorCode);
          if (error != null)
          {
            using (var childViewContext = viewContext.CreateChild())
            {
              await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(error.status, "", null),
                childViewContext, cancellationToken, error.message);
            }
          }
          
        }
      }
    }

    private void ShowNotification(MessageType messageType)
    {
      if (messageType == MessageType.Request)
      {
        _inGameNotificationsFacade.ShowRequestRewardNotification();
      }
      else
      {
        Log.Warn($"Can not show notification for {messageType}");
      }
    }
  }

  /// <summary>
  /// Input to ExecuteAsync: Name goes into the message body, while Id and RewardType become the
  /// sent reward and id and later the feed post's item.
  /// </summary>
  public class RequestedItem
  {
    public int Id;
    public string Name;
    public RewardType RewardType;
    public CollectedItemViewFactoryOptions Options;
  }
}
