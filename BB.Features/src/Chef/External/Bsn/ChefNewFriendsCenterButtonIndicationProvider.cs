/*
 * Decides whether the new-friends-center button shows a chef indication. InitializeAsync wires
 * three sources of change. Repository updates turn the indication off. The end of the sends
 * cooldown re-queries the server status. Messages under CHEF_REQUESTS_INDICATION turn the
 * indication on for request ids the repository does not hold, unless the cooldown is active. After
 * wiring these it sets the initial state from the server. Dispose removes the subscriptions and
 * disposes the indication service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Chef.External.Events;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using Core;

namespace BB.Features.Chef.External.Bsn
{
  public sealed class ChefNewFriendsCenterButtonIndicationProvider : INewFriendsCenterButtonIndicationProvider, IDisposable
  {
    public event Action NotificationChanged = () => { };

    private const string NewRequestMessage = "CHEF_REQUESTS_INDICATION";

    private readonly ChefSettings _chefSettings;
    private readonly IGetIngredientRequestsIndicationStatusCommand _getIngredientRequestsIndicationStatusCommand;
    private readonly IIxtalorMessagingListener _ixtalorMessagingListener;
    private readonly IChefIngredientRequestsRepository _requestsRepository;
    private readonly INewFriendsCenterButtonIndicationService _indicationService;

    private IDisposable _ixtalorMessagingListenerSubscription;
    private bool _isIndicationEnabled;

    public ChefNewFriendsCenterButtonIndicationProvider(
      ChefSettings chefSettings,
      IIxtalorMessagingListener ixtalorMessagingListener,
      IGetIngredientRequestsIndicationStatusCommand getIngredientRequestsIndicationStatusCommand,
      IChefIngredientRequestsRepository requestsRepository,
      INewFriendsCenterButtonIndicationService indicationService)
    {
      _chefSettings = chefSettings;
      _ixtalorMessagingListener = ixtalorMessagingListener;
      _getIngredientRequestsIndicationStatusCommand = getIngredientRequestsIndicationStatusCommand;
      _requestsRepository = requestsRepository;
      _indicationService = indicationService;
    }

    public bool HasNotification
    {
      get => _isIndicationEnabled;
      // Raises NotificationChanged only when the value actually changes. Setting the same value
      // twice notifies once.
      private set
      {
        if (_isIndicationEnabled != value)
        {
          _isIndicationEnabled = value;
          NotificationChanged();
        }
      }
    }

    public async Task InitializeAsync(IViewContext viewContext, CancellationToken token)
    {
      _requestsRepository.RepositoryUpdated += OffNotification;
      _indicationService.SendsCooldownFinished += OnSendsCooldownFinished;
      // The service is started before the message subscription and before the initial query.
      _indicationService.Start();

      _ixtalorMessagingListenerSubscription = _ixtalorMessagingListener
        .Subscribe<ChefFriendsCenterNewRequestsIndicationDto>(NewRequestMessage, OnNewIngredientRequestReceived);

      // A message that arrives during this await can set the flag, and the awaited result then
      // overwrites it.
      HasNotification = await GetNotificationStateAsync(token);
    }

    public void Dispose()
    {
      _requestsRepository.RepositoryUpdated -= OffNotification;
      _indicationService.SendsCooldownFinished -= OnSendsCooldownFinished;
      _indicationService.Dispose();

      // The message subscription exists only after InitializeAsync. The null-tolerant call allows
      // Dispose to run before that.
      _ixtalorMessagingListenerSubscription.DisposeIfNotNull();
    }

    private async Task<bool> GetNotificationStateAsync(CancellationToken token)
    {
      // When HelpFriendsEnabled is off, no request is made and a parameterless
      // OperationResult<bool> is used in place of a server result.
      var result = _chefSettings.HelpFriendsEnabled
        ? await _getIngredientRequestsIndicationStatusCommand.ExecuteAsync(token)
        : new OperationResult<bool>();

      // A cancelled result or a cancelled token reads as no indication.
      if (result.IsCancelled || token.IsCancellationRequested)
      {
        return false;
      }

      return result.Result;
    }

    private async void OnSendsCooldownFinished()
    {
      // Uses CancellationToken.None, so this re-query cannot be cancelled.
      HasNotification = await GetNotificationStateAsync(CancellationToken.None);
    }

    private void OffNotification()
    {
      HasNotification = false;
    }

    private void OnNewIngredientRequestReceived(ChefFriendsCenterNewRequestsIndicationDto dto)
    {
      // For an unknown id the flag becomes the opposite of the cooldown state. An active cooldown
      // therefore sets it to false even if it was on. A message for an id the repository already
      // holds changes nothing.
      if (!_requestsRepository.Contains(dto.requestId))
      {
        HasNotification = !_indicationService.IsSendsCooldownActive;
      }
    }
  }
}
