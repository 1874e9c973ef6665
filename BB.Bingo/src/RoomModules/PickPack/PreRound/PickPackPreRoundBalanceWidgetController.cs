/*
 * Shows the Pick Pack balance widget before a round and keeps it in step with Pick Pack events. On
 * start, the controller loads the view from the factory with the current points and top pack,
 * starts its timer and rotation, subscribes to the dispatcher and adds the view to the canvas. On
 * stop, it undoes the subscriptions and disposes the view. Clicking the widget opens the save-up
 * game for the current Pick Pack id.
 */
using System.Threading.Tasks;
using BB.Features.PickPack;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Bingo.Room.Common.Sounds;
using BB.Controllers;
using BB.Assets;
using BB.Bingo.RoomModules.PickPack.Common;
using BB.Bingo.RoomModules.PickPack.PreRound.Views;
using Core;

namespace BB.Bingo.RoomModules.PickPack.PreRound
{
    internal class PickPackPreRoundBalanceWidgetController : ControllerBase
    {
        private readonly IPickPackEventDispatcher _eventDispatcher;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly IPickPackInfoProvider _infoProvider;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

        private IPickPackPreRoundBalanceWidgetView _widgetView;

        public PickPackPreRoundBalanceWidgetController(IPickPackEventDispatcher eventDispatcher, IPickPackViewsFactory viewsFactory, IPickPackInfoProvider infoProvider, IOpenSaveUpGameCommand openSaveUpGameCommand, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
        {
            _eventDispatcher = eventDispatcher;
            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Because this is async void, the controller does not wait for the view to load. OnStop
        /// may run before loading finishes, which RemoveWidgetView tolerates through its null
        /// check.
        /// </summary>
        protected override async void OnStart()
        {
            await CreateWidgetViewAsync();
        }

        protected override void OnStop()
        {
            RemoveWidgetView();
        }

        protected override void OnDispose()
        {
        }

        private async Task CreateWidgetViewAsync()
        {
            IOperationResult<IPickPackPreRoundBalanceWidgetView> viewResult = await _viewsFactory.CreatePreRoundBalanceWidgetViewAsync(_infoProvider.InfoModel.Points, _infoProvider.InfoModel.MaxAvailablePackId, StopToken);
            // A load cancelled through StopToken returns before any subscription is made, so no
            // handler can run without a view.
            if (viewResult.IsCancelled)
            {
                return;
            }

            _widgetView = viewResult.Result;
            _widgetView.InitializeTimer(_infoProvider.InfoModel.EndDate);
            _widgetView.StartRotation();
            // Subscriptions are made only after _widgetView is set, since each handler writes to
            // it.
            _eventDispatcher.BalanceAdded += OnBalanceAdded;
            _eventDispatcher.BalanceUpdated += OnBalanceUpdated;
            _eventDispatcher.MaxAvailableItemUpdated += OnMaxAvailableItemUpdated;

            Canvas.AddChild(_widgetView);
            _widgetView.Clicked += OnWidgetClicked;
        }

        private void OnMaxAvailableItemUpdated(int packId)
        {
            _widgetView.SetMaxAvailablePack(packId);
        }

        private void OnBalanceUpdated(int balance)
        {
            _widgetView.UpdateBalance(balance);
        }

        private void OnBalanceAdded(Features.Models.Rewards.RewardEvent rewardEvent, int balance)
        {
            // The reward event is not used; balance here is an amount added to the view's running
            // total, not a new total.
            _widgetView.IncreaseBalance(balance);
        }

        private void RemoveWidgetView()
        {
            if (_widgetView != null)
            {
                _widgetView.Clicked -= OnWidgetClicked;
                _eventDispatcher.BalanceAdded -= OnBalanceAdded;
                _eventDispatcher.BalanceUpdated -= OnBalanceUpdated;
                _eventDispatcher.MaxAvailableItemUpdated -= OnMaxAvailableItemUpdated;

                // DisposeChild disposes the view along with its countdown behavior, so the view
                // must not be reused; the field is cleared right after.
                Canvas.RemoveChild(_widgetView, Monosyne.Components.ComponentRemoveMode.DisposeChild);

                _widgetView = null;
            }
        }

        private async void OnWidgetClicked()
        {
            // The handle from StopRoomBackMusicModal is held for the whole save-up command and
            // disposed when the command completes or throws.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(
                            this, 
                            SaveUpGameType.PickPack, 
                            new SaveUpData(_infoProvider.InfoModel.Id), 
                            SaveUpGameSource.Room, 
                            ViewContext, 
                            StopToken);
            }
        }        
    }
}
