/*
 * Tracks the cooldown on sending chef ingredient gifts. Start reads the expiration date of gift
 * messages for chef ingredient rewards. If that date is still ahead, it runs the countdown to it
 * and raises SendsCooldownFinished when the countdown stops; otherwise the countdown is just
 * stopped. The constructor subscribes to timer repository updates, each of which reruns Start, and
 * Dispose removes that subscription and stops the countdown.
 */
using System;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.Utils;

namespace BB.Features.Chef.External.Bsn
{
  internal class NewFriendsCenterButtonIndicationService : INewFriendsCenterButtonIndicationService, IDisposable
  {
    public event Action SendsCooldownFinished = () => { };

    private readonly ICountdown _countdown;
    private readonly IInboxTimersRepository _timersRepository;
    private readonly IInboxTimersFacade _inboxTimersFacade;

    public NewFriendsCenterButtonIndicationService(ICountdown countdown, IInboxTimersRepository timersRepository, IInboxTimersFacade inboxTimersFacade)
    {
      _countdown = countdown;
      _timersRepository = timersRepository;
      _inboxTimersFacade = inboxTimersFacade;
      
      _timersRepository.Updated += OnTimersRepositoryUpdated;
    }

    /// <summary>
    /// The cooldown is active only while the time left is greater than zero.
    /// </summary>
    public bool IsSendsCooldownActive => _countdown.TimeLeft > default(TimeSpan);

    public void Start()
    {
      var messageExpirationDate = _inboxTimersFacade.GetMessageExpirationDate(
        Communication.Gifts.Dto.MessageType.Gift,
        Models.Rewards.RewardType.ChefIngredient);

      // The handler is detached before stopping, so a Stopped raised by this Stop does not reach
      // OnCountdownStopped, and repeated Start calls never attach it twice.
      UnsubscribeFromCountdown();
      if (Time.Now < messageExpirationDate)
      {
        SubscribeToCountdown();
        _countdown.Start(messageExpirationDate);
      }
      else
      {
        UnsubscribeFromCountdown();
      }
    }

    public void Dispose()
    {
      _timersRepository.Updated -= OnTimersRepositoryUpdated;
      UnsubscribeFromCountdown();
    }

    private void OnTimersRepositoryUpdated()
    {
      Start();
    }

    /// <summary>
    /// The remaining time is ignored, and any stop of the countdown counts as the end of the
    /// cooldown.
    /// </summary>
    private void OnCountdownStopped(TimeSpan timeSpan)
    {
      SendsCooldownFinished();
    }

    private void SubscribeToCountdown()
    {
      _countdown.Stopped += OnCountdownStopped;
    }

    private void UnsubscribeFromCountdown()
    {
      _countdown.Stopped -= OnCountdownStopped;
      _countdown.Stop();
    }
  }
}
