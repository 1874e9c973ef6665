/*
 * Controls the PvP ticket balance widget before a round. It loads the view, adds it to the canvas,
 * and starts the countdown when an end time is known. It shows tickets and the highest arena, and
 * refreshes them when updated game data arrives. A click opens the PvP feature from the room
 * widget.
 */
namespace BB.Bingo.RoomModules.Pvp.PreRound
{
    using Assets;
    using Bingo.Room;
    using Bingo.Room.Common;
    using Bingo.Room.Common.Sounds;
    using Bingo.RoomModules.Pvp.Common;
    using Bingo.RoomModules.Pvp.PreRound.Views;
    using BB.Bingo.RoomModules.Pvp.Common.Models;
    using Controllers;
    using Core;
    using Features.Pvp.Commands;
    using Monosyne;
    using Monosyne.Components;
    using Utils;

    internal class PvpPreRoundBalanceWidgetController : ControllerBase
    {
        private readonly IPvpViewsFactory _pvpViewsFactory;
        private readonly IPvpInfoProvider _pvpInfoProvider;
        private readonly IOpenPvpCommand _openPvpCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IPvpRoomEventAggregator _pvpRoomEventAggregator;

        private IPvpPreRoundBalanceWidgetView _balanceWidgetView;

        public PvpPreRoundBalanceWidgetController(IPvpViewsFactory pvpViewsFactory, IPvpInfoProvider pvpInfoProvider, IOpenPvpCommand openPvpCommand, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer, IPvpRoomEventAggregator pvpRoomEventAggregator)
        {
            _pvpViewsFactory = pvpViewsFactory;
            _pvpInfoProvider = pvpInfoProvider;
            _openPvpCommand = openPvpCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _pvpRoomEventAggregator = pvpRoomEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void: failures here are not returned to the caller.
        /// </summary>
        protected override async void OnStart()
        {
            IOperationResult<IPvpPreRoundBalanceWidgetView> result = await _pvpViewsFactory.CreatePreRoundBalanceWidgetViewAsync(StopToken);
            // If loading did not complete, no view is added and no handlers are attached.
            if (!result.IsCompleted)
            {
                return;
            }

            // The controller may have stopped during the await; the loaded view is then disposed
            // rather than added.
            if (IsControllerDead)
            {
                result.Result.Dispose();
                return;
            }

            _balanceWidgetView = result.Result;
            Canvas.AddChild(_balanceWidgetView);

            // A null end time, from a city DTO without timeToFinishSec, leaves the timer
            // unstarted.
            if (_pvpInfoProvider.GameData.EndDateTime != null)
            {
                _balanceWidgetView.TimerComponent.StartTimer((System.DateTime) _pvpInfoProvider.GameData.EndDateTime);
            }

            UpdateView();

            // Handlers are attached only after the view exists, because UpdateView and the click
            // handler use it.
            _balanceWidgetView.Clicked += OnBalanceWidgetClicked;
            _pvpRoomEventAggregator.UpdatedDataMessageReceived += OnUpdatedDataMessageReceived;
        }

        /// <summary>
        /// The null check matches OnStart: handlers exist only if the view was created.
        /// </summary>
        protected override void OnStop()
        {
            if (_balanceWidgetView != null)
            {
                _balanceWidgetView.Clicked -= OnBalanceWidgetClicked;
                _pvpRoomEventAggregator.UpdatedDataMessageReceived -= OnUpdatedDataMessageReceived;
                Canvas.RemoveChild(_balanceWidgetView, ComponentRemoveMode.HideAndDispose);
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Room music is stopped for the duration of the command and restored when the using block
        /// disposes.
        /// </summary>
        private async void OnBalanceWidgetClicked()
        {
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openPvpCommand.ExecuteAsync(this, new Features.Pvp.Common.PvpData(_pvpInfoProvider.InfoModel.Id),
                    Features.Pvp.Common.PvpOpenSource.RoomWidget, ViewContext, StopToken);
            }
        }

        /// <summary>
        /// The provider is updated first, because UpdateView reads game data from it.
        /// </summary>
        private void OnUpdatedDataMessageReceived(PvpGameData gameData)
        {
            _pvpInfoProvider.SetGameData(gameData);
            UpdateView();
        }

        /// <summary>
        /// A null max arena switches the badge back to its default state.
        /// </summary>
        private void UpdateView()
        {
            _balanceWidgetView.SetBalance(_pvpInfoProvider.GameData.Tickets);

            if (_pvpInfoProvider.GameData.MaxAvailableArenaId != null)
            {
                _balanceWidgetView.ShowMaxAvailableArena((int) _pvpInfoProvider.GameData.MaxAvailableArenaId);
            }
            else
            {
                _balanceWidgetView.HideAvailableArena();
            }
        }
    }
}
