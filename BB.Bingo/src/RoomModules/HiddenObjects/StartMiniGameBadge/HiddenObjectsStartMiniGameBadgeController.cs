/*
 * Child controller that shows the start-mini-game badge. OnStart creates the container view
 * asynchronously, adds it to the canvas, fills it from the info model's balance, level
 * availability and optional expiration time, and subscribes to badge clicks and data provider
 * updates. OnStop reverses every step and disposes the view. A click opens the hidden-objects
 * save-up game for the info model id, with the room's background music stopped modally while the
 * command runs.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views;
using BB.Controllers;
using BB.Features.HiddenObjects.Common;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;

namespace BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge;

internal class HiddenObjectsStartMiniGameBadgeController : ControllerBase
{
    private readonly IHiddenObjectsViewsFactory _viewsFactory;
    private readonly IHiddenObjectsInfoProvider _infoProvider;
    private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
    private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
    private readonly IHiddenObjectsDataProvider _dataProvider;
    private IHiddenObjectsStartMiniGameContainerView? _badgeView;

    public HiddenObjectsStartMiniGameBadgeController(IHiddenObjectsViewsFactory viewsFactory,
        IHiddenObjectsInfoProvider infoProvider, IOpenSaveUpGameCommand openSaveUpGameCommand,
        IBingoRoomSoundsPlayer bingoRoomSoundsPlayer, IHiddenObjectsDataProvider dataProvider)
    {
        _viewsFactory = viewsFactory;
        _infoProvider = infoProvider;
        _openSaveUpGameCommand = openSaveUpGameCommand;
        _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
        _dataProvider = dataProvider;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    /// <summary>
    /// async void, so the controller can stop or die while the view is being created. That is why
    /// the result is checked twice before use.
    /// </summary>
    protected override async void OnStart()
    {
        var badgeViewResult = await _viewsFactory.CreateStartMiniGameBadgeViewAsync(StopToken);
        // An incomplete result leaves nothing shown and nothing subscribed.
        if (!badgeViewResult.IsCompleted)
            return;

        if (IsControllerDead)
        {
            // The view is disposed here because it never reached _badgeView, so OnStop would not
            // release it.
            badgeViewResult.Result.Dispose();
            return;
        }

        _badgeView = badgeViewResult.Result;
        Canvas.AddChild(_badgeView);

        _badgeView.SetSymbolsBalance(_infoProvider.InfoModel.SymbolBalance);
        _badgeView.SetLevelAvailable(_infoProvider.InfoModel.IsLevelAvailable);
        // The countdown starts only when the info model has an expiration time.
        if (_infoProvider.InfoModel.ExpirationTime.HasValue)
            _badgeView.TimerComponent.StartTimer(_infoProvider.InfoModel.ExpirationTime.Value);
        _badgeView.Clicked += OnStartMinigameBadgeClicked;

        _dataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceChanged;
        _dataProvider.LevelAvailabilityUpdated += OnLevelAvailabilityUpdated;
    }

    protected override void OnStop()
    {
        // A null view means OnStart never got past its checks, so there are no handlers to detach.
        if (_badgeView is not null)
        {
            _badgeView.Clicked -= OnStartMinigameBadgeClicked;

            _dataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceChanged;
            _dataProvider.LevelAvailabilityUpdated -= OnLevelAvailabilityUpdated;

            Canvas.RemoveChild(_badgeView);
            _badgeView.Dispose();
            _badgeView = null;
        }
    }

    protected override void OnDispose()
    {
    }

    private async void OnStartMinigameBadgeClicked()
    {
        // The holder from StopRoomBackMusicModal stays alive until ExecuteAsync completes or
        // throws, and is disposed when the method exits.
        using var modalBackMusicHolder = _bingoRoomSoundsPlayer.StopRoomBackMusicModal();

        await _openSaveUpGameCommand.ExecuteAsync(this, SaveUpGameType.HiddenObjects,
            new SaveUpData(_infoProvider.InfoModel.Id),
            SaveUpGameSource.BuyCardIndicator,
            ViewContext, StopToken);
    }

    /// <summary>
    /// Only the new balance, the second argument, is displayed.
    /// </summary>
    private void OnSymbolsBalanceChanged(int _, int balance)
    {
        _badgeView?.SetSymbolsBalance(balance);
    }


    private void OnLevelAvailabilityUpdated(bool isLevelAvailable)
    {
        _badgeView?.SetLevelAvailable(isLevelAvailable);
    }
}
