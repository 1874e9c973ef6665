/*
 * Drives the flash alert on one card's bingo button. When the service reports a bingo card for
 * this card, the alert is enabled and the card is active, the button starts blinking after
 * FlashBingoDelayMs unless the wait is cancelled first. Round finish, a bad, late or cancelled
 * bingo call, or a good call that leaves the card unplayable cancels the wait and returns the
 * button to its regular state. The token source exists only between OnStart and OnStop, the same
 * span as every event subscription.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomModules.FlashAlert.Common;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Utils;
using Core.Events;
using Core.Utils;

namespace BB.Bingo.RoomModules.FlashAlert.Bingo
{
  internal class FlashAlertBingoController : ControllerBase
  {
    public class Parameters
    {
      public readonly IBingoCard BingoCard;

      public Parameters(IBingoCard bingoCard)
      {
        BingoCard = bingoCard;
      }
    }

    private readonly IBingoCard _card;
    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly IFlashAlertInfoProvider _flashAlertInfoProvider;
    private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
    private RepeatableCancellationTokenSource _alertTokenSource;

    public FlashAlertBingoController(Parameters parameters, BingoEventAggregator bingoEventAggregator, IFlashAlertInfoProvider flashAlertInfoProvider, IBingoDataObservableRepository bingoDataObservableRepository)
    {
      _card = parameters.BingoCard;
      _bingoEventAggregator = bingoEventAggregator;
      _flashAlertInfoProvider = flashAlertInfoProvider;
      _bingoDataObservableRepository = bingoDataObservableRepository;
    }

    public override bool HasFastInitialization => true;

    /// <summary>
    /// Both the provider flag and the view's bingo button support must hold, and every handler
    /// exits early otherwise.
    /// </summary>
    private bool IsBingoAlertActive => _flashAlertInfoProvider.HasBingoAlert && _card.View.IsBingoButtonSupported;

    protected override void OnInitialize() {}

    protected override void OnStart()
    {
      _alertTokenSource = new RepeatableCancellationTokenSource();
      _bingoEventAggregator.Service.BingoCardReceived.Subscribe(OnBingoCardReceived);
      _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
      _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
      _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);
      _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
      _bingoEventAggregator.Service.CancelBingoCalled.Subscribe(OnCancelBingoCalled);
    }

    protected override void OnStop()
    {
      _bingoEventAggregator.Service.BingoCardReceived.Unsubscribe(OnBingoCardReceived);
      _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
      _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
      _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);
      _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
      _bingoEventAggregator.Service.CancelBingoCalled.Unsubscribe(OnCancelBingoCalled);
      _alertTokenSource.Cancel();
      _alertTokenSource.Dispose();
      _alertTokenSource = null;
    }

    protected override void OnDispose() {}

    private void OnRoundStateChanged(BingoRoundState state)
    {
      if (state != BingoRoundState.Finished)
      {
        return;
      }

      if (!IsBingoAlertActive)
      {
        return;
      }

      HideBingoAlert();
    }

    private void OnBingoCardReceived(BingoModel model)
    {
      if (!IsBingoAlertActive)
      {
        return;
      }

      if (model.CardId != _card.Id)
      {
        return;
      }

      if (!_card.IsActive)
      {
        return;
      }

      // Not awaited, so the handler returns at once while the delayed blink continues on its own.
      ShowBingoAlertAsync(_flashAlertInfoProvider.FlashBingoDelayMs).AvoidUnobserved();
    }

    private void OnGoodBingoCalled(BingoCallResultDataModel model)
    {
      if (!IsBingoAlertActive)
      {
        return;
      }

      if (model.cardId != _card.Id)
      {
        return;
      }

      // A good bingo on a card that stays playable keeps the alert, and only an unplayable result
      // hides it.
      if (model.isCardPlayable)
      {
        return;
      }

      HideBingoAlert();
    }

    private void OnLateBingoCalled(BingoCallResultDataModel model)
    {
      if (!IsBingoAlertActive)
      {
        return;
      }

      if (model.cardId != _card.Id)
      {
        return;
      }

      HideBingoAlert();
    }

    private void OnBadBingoCalled(BingoCallResultDataModel model)
    {
      if (!IsBingoAlertActive)
      {
        return;
      }

      if (model.cardId != _card.Id)
      {
        return;
      }

      HideBingoAlert();
    }

    private void OnCancelBingoCalled(BingoCallResultDataModel model)
    {
      if (!IsBingoAlertActive)
      {
        return;
      }

      if (model.cardId != _card.Id)
      {
        return;
      }

      HideBingoAlert();
    }

    private void HideBingoAlert()
    {
      // Cancelling stops a pending ShowBingoAlertAsync wait before it can blink. The button is
      // reset even when no wait is pending.
      _alertTokenSource.Cancel();
      _card.View.BingoButtonView.ToRegularState();
    }

    private async Task ShowBingoAlertAsync(int delay)
    {
      // If the repository holds a "bingo_cancelled" event source, firing it during the wait
      // cancels the alert. The subscription is removed on both exit paths below.
      if (_bingoDataObservableRepository.TryGetValue<ObservableItem<EventSource>>("bingo_cancelled", out var bingoCancelledEventSource))
      {
        bingoCancelledEventSource.Value.Subscribe(CancelAlert);
      }

      // With a delay of zero or less, the button blinks immediately and nothing can cancel it.
      if (delay > 0)
      {
        // Read once, so the check after the wait uses the same token the wait observed.
        var token = _alertTokenSource.Token;
        await MonosyneTimer.WaitSafeAsync(delay, _card.View.FramePulse, token);

        if (token.IsCancellationRequested)
        {
          // Cancelled by a hide, the cancel event or OnStop, so no blink.
          bingoCancelledEventSource?.Value.Unsubscribe(CancelAlert);

          return;
        }
      }

      // The card may have become inactive during the wait, and a button that is already blinking
      // is left as it is.
      if (_card.IsActive && !_card.IsButtonBlinking)
      {
        _card.BlinkButton();
      }

      bingoCancelledEventSource?.Value.Unsubscribe(CancelAlert);
    }

    private void CancelAlert()
    {
      _alertTokenSource.Cancel();
    }
  }
}
