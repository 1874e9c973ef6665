/*
 * Runs the CatchToCollect jumpers for one bingo round: it follows their state from the server,
 * forwards daubs on their cells, counts down their remaining balls and shows an arrow icon when a
 * live jumper sits on a hidden card. Start subscribes only to card loading, round summary start
 * and card scrolling. The handler for loaded cards builds the card map and loads the icon, then
 * subscribes to daubs, ball calls, server updates and game resume. Each server update is deferred
 * to the next frame pulse and applied to the jumpers, which are keyed by their index in the
 * model's birds array. Round summary start and dispose both run the same teardown, which removes
 * those subscriptions and clears the jumpers and cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.CatchToCollect.Common;
using BB.Bingo.RoomModules.CatchToCollect.Common.Communication;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;
using BB.Bingo.RoomModules.CatchToCollect.Round;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchToCollect;

internal class CatchToCollectModuleController : ModuleControllerBase
{
    /// <summary>
    /// After a ball call lowers an active jumper's ballsAlive to exactly this value, its info
    /// warning is shown once; for example, going from 2 to 1 triggers it, and going from 1 to 0
    /// does not.
    /// </summary>
    private const int BallsToWarning = 1;

    private readonly Game _game;

    private readonly ICreateResourceCommand _createResourceCommand;
    private readonly ICatchToCollectModPathResolver _catchToCollectModPathResolver;
    private readonly BingoEventAggregator _eventAggregator;
    private readonly ICatchToCollectServiceApi _catchToCollectServiceApi;
    private readonly IErrorHandler _errorHandler;
    private readonly IFramePulse _framePulse;

    /// <summary>
    /// Keyed by the index of the entry in the server model's birds array; a jumper is created on
    /// its first update and the map is cleared at round end.
    /// </summary>
    private readonly Dictionary<int, Jumper> _jumpers = new();

    private readonly ContainerNode _notificationPlaceholder;

    /// <summary>
    /// Filled when the cards load and set back to null at round end; UpdateNotificationAsync and
    /// the presenter look up each jumper's card here by its card id.
    /// </summary>
    private IReadOnlyDictionary<int, IBingoCard> _cards;

    /// <summary>
    /// Holds the one pending frame callback, so a newer server update can unsubscribe and replace
    /// it before it runs.
    /// </summary>
    private Action<float> _serverUpdateHandler;

    private IContentView _notificationIconView;
    /// <summary>
    /// True while the icon is attached to the placeholder; show and hide check it so the view is
    /// never added or removed twice.
    /// </summary>
    private bool _arrowNotificationActive;

    public CatchToCollectModuleController(
        BingoEventAggregator eventAggregator,
        ICatchToCollectServiceApi catchToCollectServiceApi,
        IErrorHandler errorHandler,
        IBingoRoomLayoutView roomLayoutView,
        Game game,
        ICreateResourceCommand createResourceCommand,
        ICatchToCollectModPathResolver catchToCollectModPathResolver)
    {
        _eventAggregator = eventAggregator;
        _catchToCollectServiceApi = catchToCollectServiceApi;
        _errorHandler = errorHandler;
        _game = game;
        _createResourceCommand = createResourceCommand;
        _catchToCollectModPathResolver = catchToCollectModPathResolver;

        _framePulse = roomLayoutView.Content.GetFramePulse();
        _notificationPlaceholder = roomLayoutView.GetNode<ContainerNode>("right_screen");
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override void OnStart()
    {
        // The per-round subscriptions are made later, in OnBingoCardsLoaded, once the cards are
        // known.
        _eventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
        _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        _eventAggregator.Room.CardsScrollFinished.Subscribe(OnCardsScrollFinished);
    }

    protected override void OnStop()
    {
        _eventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
        _eventAggregator.Room.CardsScrollFinished.Unsubscribe(OnCardsScrollFinished);
    }

    protected override void OnDispose()
    {
        // Reuses the round teardown so the event handlers and any pending frame callback are
        // released.
        OnRoundCompleted();
    }

    /// <summary>
    /// async void: daubs, balls and server updates are subscribed only after the icon load
    /// finishes. If the load fails the icon stays null, and ShowNotificationIconAsync tries again
    /// when the icon is needed.
    /// </summary>
    private async void OnBingoCardsLoaded(IReadOnlyCollection<IBingoCard> cards)
    {
        _cards = cards.ToDictionary(c => c.Id, c => c);

        var loadResult = await LoadNotificationIconAsync();
        if (loadResult.IsCompleted)
        {
            _notificationIconView = loadResult.Result;
        }

        _eventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
        _eventAggregator.Room.BallCalled.Subscribe(OnBallCalled);
        _eventAggregator.Service.CatchToCollectDataUpdated.Subscribe(OnCatchToCollectDataUpdated);
        _game.Resumed += OnPauseResumed;
    }

    private void OnRoundCompleted()
    {
        _game.Resumed -= OnPauseResumed;
        _eventAggregator.Service.CatchToCollectDataUpdated.Unsubscribe(OnCatchToCollectDataUpdated);
        _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
        _eventAggregator.Room.BallCalled.Unsubscribe(OnBallCalled);
        // Detaches the icon from the placeholder before it is disposed below.
        if (_arrowNotificationActive)
        {
            HideNotificationIcon();
        }

        _notificationIconView?.Dispose();

        // Drops a server update that was scheduled but has not run yet, so it cannot act on the
        // cleared jumpers.
        _framePulse.FramePulsate -= _serverUpdateHandler;
        _jumpers.Clear();
        _cards = null;
    }

    private void OnBallCalled(BingoBall _)
    {
        foreach (var jumper in _jumpers.Values)
        {
            if (!jumper.IsActive)
            {
                continue;
            }

            // Only active jumpers count down. IsActive requires ballsAlive >= 0, so a jumper at 0
            // is still active and becomes inactive after the next ball (-1).
            jumper.StateInfo.ballsAlive--;

            if (jumper.StateInfo.ballsAlive == BallsToWarning)
            {
                // Not awaited; the warning plays while ball handling goes on.
                JumperPresenter.ShowInfoWarningAsync(jumper, _cards);
            }
        }
    }

    private async void OnPauseResumed()
    {
        await UpdateNotificationAsync();
    }

    private async void OnCardsScrollFinished()
    {
        await UpdateNotificationAsync();
    }

    private void OnValidDaub(ICardCell cell)
    {
        // Only a daub on the cell where an active jumper currently sits is handled here.
        var jumperMatched = TryGetJumperByCell(cell, out var jumper);
        if (!jumperMatched || !jumper.IsActive)
        {
            return;
        }

        // The server is told about every matched daub, whichever branch follows.
        _catchToCollectServiceApi.SendCatchToCollectDaub(cell.CardId, cell.Number);

        // With more than one ball left, the jumper is marked Pending locally and waits for the
        // server's next state. With one or fewer (the warning already reached), the cell is
        // force-pressed instead. For example, ballsAlive 3 goes to Pending and ballsAlive 1 goes
        // to ForcePress.
        var dauberApplicable = IsDauberApplicableToJumper(jumper);
        if (dauberApplicable)
        {
            jumper.ToState(JumperState.Pending);
        }
        else
        {
            cell.ForcePress(CellPressInitiator.CatchToCollect);
        }
    }

    private void OnCatchToCollectDataUpdated(CatchToCollectDataModel model)
    {
        ProceedServerUpdateWhenAppRunning(model);
    }

    private void ProceedServerUpdateWhenAppRunning(CatchToCollectDataModel model)
    {
        // Replaces any earlier pending handler, so only the latest model is applied. The handler
        // removes itself and runs once, on the next frame pulse rather than inside the event
        // callback.
        _framePulse.FramePulsate -= _serverUpdateHandler;
        _serverUpdateHandler = _ =>
        {
            _framePulse.FramePulsate -= _serverUpdateHandler;
            ProceedCatchToCollectServerUpdateAsync(model).AvoidUnobserved();
        };
        _framePulse.FramePulsate += _serverUpdateHandler;
    }

    private Task ProceedCatchToCollectServerUpdateAsync(CatchToCollectDataModel model)
    {
        // The bird index is the jumper id: a model with 3 birds updates or creates jumpers 0, 1
        // and 2. Jumpers with higher ids keep their state.
        for (var i = 0; i < model.birds.Length; i++)
        {
            var jumperInfo = model.birds[i];
            var jumper = GetJumperById(i);

            // ToStateByInfo moves the current info into PreviousStateInfo, which CheckErrors and
            // IsMoved compare against.
            jumper.ToStateByInfo(jumperInfo);
            CheckErrors(jumper);
            // Presentation is not awaited; only the notification refresh is returned to the
            // caller.
            JumperPresenter.PresentAsync(jumper, _cards, StopToken);
        }

        return UpdateNotificationAsync();
    }

    /// <summary>
    /// For example, 2 balls left gives true and 1 gives false, which picks the Pending branch in
    /// OnValidDaub.
    /// </summary>
    private static bool IsDauberApplicableToJumper(Jumper jumper) => jumper.StateInfo.ballsAlive > 1;

    private Jumper GetJumperById(int id)
    {
        return _jumpers.ContainsKey(id) ? _jumpers[id] : CreateJumper(id);
    }

    private bool TryGetJumperByCell(ICardCell cell, out Jumper jumper)
    {
        // Matches on card id and square index whether or not the jumper is active; the caller
        // checks IsActive. Returns the first match, or null.
        jumper = _jumpers.Values.FirstOrDefault(j => j.StateInfo.card == cell.CardId && cell.Index == j.StateInfo.square);

        return jumper != null;
    }

    private async Task ShowNotificationIconAsync()
    {
        if (_arrowNotificationActive)
        {
            return;
        }

        // Loads the icon here if the load at card time failed. If this load fails too, the flag
        // stays false, so a later update tries again.
        if (_notificationIconView == null)
        {
            var loadResult = await LoadNotificationIconAsync();
            if (loadResult.IsCompleted)
            {
                _notificationIconView = loadResult.Result;
            }
            else
            {
                return;
            }
        }

        _notificationPlaceholder.AddChild(_notificationIconView);
        _arrowNotificationActive = true;
    }

    private void HideNotificationIcon()
    {
        if (!_arrowNotificationActive)
        {
            return;
        }

        // JustRemove detaches the view without ending it, so the same view can be added again; it
        // is disposed at round end.
        _notificationPlaceholder.RemoveChild(_notificationIconView, ComponentRemoveMode.JustRemove);
        _arrowNotificationActive = false;
    }

    private async Task UpdateNotificationAsync()
    {
        // A notification is needed when any active jumper sits on a card whose view is not
        // visible, for example a card scrolled out of view. Runs after server updates, scroll
        // finish and resume.
        bool jumperAliveNotPresented(Jumper j) => j.IsActive && !_cards[j.StateInfo.card].View.Visible;
        var notificationRequired = _jumpers.Values.Any(jumperAliveNotPresented);

        if (notificationRequired)
        {
            await ShowNotificationIconAsync();
        }
        else
        {
            HideNotificationIcon();
        }
    }

    private void CheckErrors(Jumper jumper)
    {
        // Reports an error when the jumper was Pending (set locally after a daub) and the server's
        // next state is not Collected. The code is 1020 if the jumper's card or square changed and
        // 1021 otherwise.
        var pendingCollected = jumper.PreviousStateInfo.state == JumperState.Pending
                               && jumper.StateInfo.state != JumperState.Collected;
        if (pendingCollected)
        {
            var errorCodePostfix = jumper.IsMoved ? 1020 : 1021;
            _errorHandler.Handle(new ReportableError(errorCodePostfix, "", null));
        }
    }

    private Jumper CreateJumper(int id)
    {
        // A new jumper starts from InitState and gets the server's info right after, in
        // ProceedCatchToCollectServerUpdateAsync.
        var info = JumperInfo.InitState;
        var jumper = new Jumper(info);

        _jumpers.Add(id, jumper);

        return jumper;
    }

    private async Task<IOperationResult<IContentView>> LoadNotificationIconAsync()
    {
        // When no arrow icon path resolves, an empty result is returned and nothing is loaded;
        // callers use Result only when IsCompleted.
        if (_catchToCollectModPathResolver.TryResolveArrowIconPath(out var modArrowIconPath))
        {
            return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(modArrowIconPath, DownloadSettings.Default, StopToken);
        }

        return new OperationResult<IContentView>();
    }
}
