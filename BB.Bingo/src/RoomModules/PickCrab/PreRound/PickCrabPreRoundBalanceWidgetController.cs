/*
 * Shows the PickCrab balance widget in the pre-round area while the controller runs. OnStart loads
 * the widget asynchronously and adds it to the canvas. It then starts the countdown when an end
 * time exists, shows the current symbol balance and subscribes to clicks and balance updates.
 * OnStop undoes each of these steps and disposes the view, so a later start loads a fresh one. A
 * click opens the PickCrab save-up game for the current game id.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PickCrab.Common;
using BB.Controllers;
using BB.Features.PickCrab.Common;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Bingo.RoomModules.PickCrab.PreRound.Views;
using BB.Bingo.Room.Common.Sounds;

namespace BB.Bingo.RoomModules.PickCrab.PreRound
{
    internal class PickCrabPreRoundBalanceWidgetController : ControllerBase
    {
        private readonly IPickCrabViewsFactory _pickCrabViewsFactory;
        private readonly IPickCrabInfoProvider _pickCrabInfoProvider;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IPickCrabDataProvider _pickCrabDataProvider;

        private IPickCrabPreRoundBalanceWidgetView _balanceWidgetView;

        public PickCrabPreRoundBalanceWidgetController(
            IPickCrabViewsFactory pickCrabViewsFactory,
            IPickCrabInfoProvider pickCrabInfoProvider,
            IOpenSaveUpGameCommand openSaveUpGameCommand,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IPickCrabDataProvider pickCrabDataProvider)
        {
            _pickCrabViewsFactory = pickCrabViewsFactory;
            _pickCrabInfoProvider = pickCrabInfoProvider;

            _openSaveUpGameCommand = openSaveUpGameCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _pickCrabDataProvider = pickCrabDataProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewOperation = await 
                _pickCrabViewsFactory.CreatePreRoundBalanceWidgetViewAsync(StopToken);

            // A load that does not complete leaves the view null, so nothing is shown or
            // subscribed and OnStop has nothing to undo.
            if (viewOperation.IsCompleted)
            {
                // The controller may have died while the load was awaited. In that case the loaded
                // view is disposed here, because nothing else would take it.
                if (IsControllerDead)
                {
                    viewOperation.Result.Dispose();
                    return;
                }

                _balanceWidgetView = viewOperation.Result;

                Canvas.AddChild(_balanceWidgetView);

                if (_pickCrabInfoProvider.InfoModel.EndDateTime.HasValue)
                {
                    _balanceWidgetView.TimerComponent.StartTimer(_pickCrabInfoProvider.InfoModel.EndDateTime.Value);
                }

                // The initial balance comes from the collected round model. Later values arrive
                // through SymbolsBalanceUpdated.
                _balanceWidgetView.SetBalance(_pickCrabInfoProvider.RoundModel.CurrentSymbolsBalance);

                _balanceWidgetView.Clicked += OnBalanceWidgetClicked;

                _pickCrabDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceChanged;
            }
        }

        protected override void OnStop()
        {
            // The view is null when OnStart has not finished or its load failed.
            if (_balanceWidgetView != null)
            {
                _balanceWidgetView.Clicked -= OnBalanceWidgetClicked;

                _pickCrabDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceChanged;

                // The child is removed with Suspend and then disposed, since OnStart loads a new view.
                Canvas.RemoveChild(_balanceWidgetView, Monosyne.Components.ComponentRemoveMode.Suspend);
                _balanceWidgetView.Dispose();
                _balanceWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// This is async void because it is an event handler. The room's background music is
        /// stopped while the save-up game command runs, and the returned handle is disposed when
        /// the command's task ends, whether it completes or throws.
        /// </summary>
        private async void OnBalanceWidgetClicked()
        {
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(
                    this,
                    SaveUpGameType.PickCrab,
                    new SaveUpData(_pickCrabInfoProvider.InfoModel.Id),
                    SaveUpGameSource.UserClick,
                    ViewContext,
                    StopToken
                );
            }
        }

        /// <summary>
        /// The handler is subscribed only while the view is set, because OnStop unsubscribes before
        /// clearing the view.
        /// </summary>
        private void OnSymbolsBalanceChanged(int balance)
        {
            _balanceWidgetView.SetBalance(balance);
        }
    }
}
