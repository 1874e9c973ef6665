/*
 * Flashes this card's cells whose numbers are drawn, after a delay, and tracks alerted cells in
 * _alertingCells keyed by cell number. A valid daub of an occurred cell drops it from tracking.
 * Round finish, user round end, or a good, bad or late bingo result that leaves the card
 * unplayable switches off undaubed alerts, clears tracking, and sets a flag that blocks new
 * alerts. A card freeze switches off undaubed alerts but keeps them tracked, and unfreezing shows
 * them again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.FlashAlert.Common;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Utils;

namespace BB.Bingo.RoomModules.FlashAlert.Daub
{
  internal class FlashAlertDaubController : ControllerBase
  {
    public class Parameters
    {
      public readonly IBingoCard BingoCard;

      public Parameters(IBingoCard bingoCard)
      {
        BingoCard = bingoCard;
      }
    }

    /// <summary>
    /// Push delays below this many milliseconds are treated as negligible by CalculateDelay.
    /// </summary>
    private const int AccuracyTimeDefaultMs = 300;

    private readonly IBingoCard _card;
    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly IFlashAlertInfoProvider _flashAlertInfoProvider;
    private readonly IDictionary<int, ICardCell> _alertingCells = new Dictionary<int, ICardCell>();
    /// <summary>
    /// This flag and the next are only ever set to true in this class, and once either is set,
    /// ShowDaubAlertAsync adds no more alerts.
    /// </summary>
    private bool _isBingoRequested;
    private bool _isRoundFinished;
    /// <summary>
    /// While the card is frozen, new alerts are tracked but not shown.
    /// </summary>
    private bool _isCardFreezed;

    public FlashAlertDaubController(Parameters parameters, BingoEventAggregator bingoEventAggregator, IFlashAlertInfoProvider flashAlertInfoProvider)
    {
      _card = parameters.BingoCard;
      _bingoEventAggregator = bingoEventAggregator;
      _flashAlertInfoProvider = flashAlertInfoProvider;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize() {}

    protected override void OnStart()
    {
      _bingoEventAggregator.Room.BallPushed.SubscribeWithReplay(OnBallPushed);
      _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
      _bingoEventAggregator.Service.UserRoundEnded.Subscribe(OnUserRoundEnded);
      _bingoEventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
      _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
      _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);
      _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
      _bingoEventAggregator.Service.CardFreezeCalled.Subscribe(OnCardFreezeCalled);
      _bingoEventAggregator.Room.CardUnfreezed.Subscribe(OnCardUnfreezed);
      // Text style changes are watched so that a tracked cell switching to AllWin is re-alerted
      // with false.
      _card.Cells.ForEach(x => x.TextStyleChanged += OnCellTextStyleChanged);
    }

    protected override void OnStop()
    {
      _bingoEventAggregator.Room.BallPushed.Unsubscribe(OnBallPushed);
      _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
      _bingoEventAggregator.Service.UserRoundEnded.Unsubscribe(OnUserRoundEnded);
      _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
      _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
      _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);
      _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
      _bingoEventAggregator.Service.CardFreezeCalled.Unsubscribe(OnCardFreezeCalled);
      _bingoEventAggregator.Room.CardUnfreezed.Unsubscribe(OnCardUnfreezed);
      _card.Cells.ForEach(x => x.TextStyleChanged -= OnCellTextStyleChanged);
    }

    protected override void OnDispose() {}

    private void OnRoundStateChanged(BingoRoundState state)
    {
      if (state != BingoRoundState.Finished)
      {
        return;
      }

      _isRoundFinished = true;
      AlertOffCardCells();
    }

    /// <summary>
    /// Each ball starts its own independent delayed alert, and the handler does not wait for
    /// earlier ones.
    /// </summary>
    private async void OnBallPushed(PushedBall pushedBall)
    {
      if (!_card.IsActive || !_flashAlertInfoProvider.HasDaubAlert)
      {
        return;
      }

      // Balls whose numbers are not on this card are ignored.
      if (!_card.CellsByBallNumbers.TryGetValue(pushedBall.Ball, out var cell))
      {
        return;
      }

      if (!cell.IsActive || cell.IsHidden)
      {
        return;
      }

      var delay = CalculateDelay(_flashAlertInfoProvider.FlashBallDelayMs, pushedBall.PushDelay);
      await ShowDaubAlertAsync(cell, delay);
    }

    private void OnUserRoundEnded(BingoRewardsDataModel _)
    {
      _isRoundFinished = true;
      AlertOffCardCells();
    }

    private void OnValidDaub(ICardCell cell)
    {
      if (cell.CardId != _card.Id)
      {
        return;
      }

      if (!cell.IsOccurred)
      {
        return;
      }

      if (!_alertingCells.TryGetValue(cell.Number, out var alertedCell))
      {
        return;
      }

      // Tracking is dropped without touching the view, so later clear-outs leave this cell's alert
      // alone.
      _alertingCells.Remove(alertedCell.Number);
    }

    private void OnCardUnfreezed(int cardId)
    {
      if (_card.Id != cardId)
      {
        return;
      }

      _isCardFreezed = false;

      foreach (var cell in _alertingCells.Values)
      {
        // Re-shows every tracked alert, passing each cell's daubed state.
        cell.View.Alert(cell.IsDaubed);
      }
    }

    private void OnGoodBingoCalled(BingoCallResultDataModel model)
    {
      HideDaubAlert(model);
    }

    private void OnLateBingoCalled(BingoCallResultDataModel model)
    {
      HideDaubAlert(model);
    }

    private void OnBadBingoCalled(BingoCallResultDataModel model)
    {
      HideDaubAlert(model);
    }

    private void OnCardFreezeCalled(CardFreezeDataModel model)
    {
      if (_card.Id != model.CardId)
      {
        return;
      }

      _isCardFreezed = true;

      foreach (var cell in _alertingCells.Values)
      {
        // Daubed cells keep their alert, and all tracked cells stay tracked for unfreezing.
        if (!cell.IsDaubed)
        {
          cell.View.AlertOff();
        }
      }
    }

    private void OnCellTextStyleChanged(ICardCell cell, CardCellTextStyle textStyle)
    {
      if (textStyle != CardCellTextStyle.AllWin)
      {
        return;
      }

      if(_alertingCells.TryGetValue(cell.Number, out var alertingCell))
      {
        alertingCell.View.Alert(false);
      }
    }

    private void HideDaubAlert(BingoCallResultDataModel model)
    {
      if (_card.Id != model.cardId)
      {
        return;
      }

      // A card that stays playable keeps its daub alerts.
      if (model.isCardPlayable)
      {
        return;
      }

      _isBingoRequested = true;
      AlertOffCardCells();
    }

    private static int CalculateDelay(int featureDelay, double pushDelay)
    {
      // With featureDelay 1000, a pushDelay of 200 is under 300 and gives 1000, a pushDelay of 400
      // gives 600, and a pushDelay of 1500 gives 0, so the alert shows at once.
      return pushDelay < AccuracyTimeDefaultMs ? featureDelay : System.Math.Max(0, featureDelay - (int)pushDelay);
    }

    private async Task ShowDaubAlertAsync(ICardCell cell, int delay)
    {
      if (delay > 0)
      {
        await MonosyneTimer.WaitSafeAsync(delay, cell.View.FramePulse, StopToken);

        // StopToken ends the wait when the controller stops, and nothing is shown after that.
        if (IsControllerDead)
        {
          return;
        }
      }

      // Rechecked after the wait, since a daub, a bingo result or the round end may have arrived
      // in the meantime.
      if (!cell.IsValidDaubed && !_isBingoRequested && !_isRoundFinished)
      {
        // Dictionary.Add throws if this cell number is already tracked.
        _alertingCells.Add(cell.Number, cell);

        if (!_isCardFreezed)
        {
          cell.View.Alert(cell.IsDaubed);
        }
      }
    }

    private void AlertOffCardCells()
    {
      foreach (var alertedCell in _alertingCells.Values)
      {
        if (!alertedCell.IsDaubed)
        {
          alertedCell.View.AlertOff();
        }
      }

      // Cleared so that unfreezing and AllWin changes no longer touch these cells.
      _alertingCells.Clear();
    }
  }
}
