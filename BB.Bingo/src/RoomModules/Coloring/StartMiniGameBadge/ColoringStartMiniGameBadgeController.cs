/*
 * Shows the start-mini-game badge in its parent placeholder. It keeps the badge's item count live
 * and opens the coloring save-up game on click. The view is built asynchronously in OnStart, and
 * OnStop undoes exactly what OnStart set up. If the view never completed, OnStop has nothing to
 * release.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views;
using BB.Controllers;
using BB.Bingo.Room.Common.Sounds;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;

namespace BB.Bingo.RoomModules.Coloring.StartMiniGameBadge
{
    internal class ColoringStartMiniGameBadgeController : ControllerBase
    {
        private readonly IColoringViewsFactory _coloringViewsFactory;
        private readonly IColoringInfoProvider _coloringInfoProvider;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly Features.Coloring.Common.IColoringDataContext _coloringDataContext;

        /// <summary>
        /// Null until the factory completes in OnStart, and reset to null in OnStop.
        /// </summary>
        private IColoringStartMiniGameContainerView _badgeView;

        public ColoringStartMiniGameBadgeController(IColoringViewsFactory coloringViewsFactory,
            IColoringInfoProvider coloringInfoProvider,
            IOpenSaveUpGameCommand openSaveUpGameCommand,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            Features.Coloring.Common.IColoringDataContext coloringDataContext)
        {
            _coloringViewsFactory = coloringViewsFactory;
            _coloringInfoProvider = coloringInfoProvider;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _coloringDataContext = coloringDataContext;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await _coloringViewsFactory.CreateStartMiniGameBadgeViewAsync(StopToken);
            // A view result that does not complete is ignored. No view is added and no handlers
            // are attached.
            if (viewResult.IsCompleted)
            {
                _badgeView = viewResult.Result;

                Canvas.AddChild(_badgeView);
                // Starts from the round model's current balance. Later changes arrive through
                // ColoringItemBalanceChanged.
                _badgeView.SetColoringItems(_coloringInfoProvider.RoundModel.ColoringItemBalance);

                // The countdown starts only when the event has an end time.
                if (_coloringInfoProvider.InfoModel.EndDateTime != null)
                {
                    _badgeView.TimerComponent.StartTimer(_coloringInfoProvider.InfoModel.EndDateTime.Value);
                }

                _badgeView.Clicked += OnStartMinigameBadgeClicked;
                _coloringDataContext.ColoringItemBalanceChanged += OnColoringItemBalanceChanged;
            }
        }

        protected override void OnStop()
        {
            // The null check covers both a view that never loaded and a second call to OnStop.
            if (_badgeView != null)
            {
                _badgeView.Clicked -= OnStartMinigameBadgeClicked;
                _coloringDataContext.ColoringItemBalanceChanged -= OnColoringItemBalanceChanged;
                Canvas.RemoveChild(_badgeView);
                _badgeView.Dispose();
                _badgeView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnColoringItemBalanceChanged(int balance)
        {
            _badgeView.SetColoringItems(balance);
        }

        private async void OnStartMinigameBadgeClicked()
        {
            // Room music stays stopped until the save-up game command finishes, because the
            // returned handle is disposed when the using block ends.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(this,
                    game: SaveUpGameType.Coloring,
                    data: new SaveUpData(_coloringInfoProvider.InfoModel.Id),
                    source: SaveUpGameSource.RoomEvent,
                    ViewContext,
                    cancel: StopToken);
            }
        }
    }
}
