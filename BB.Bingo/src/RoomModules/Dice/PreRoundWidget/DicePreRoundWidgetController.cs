/*
 * Shows the dice pre-round widget on the room canvas, keeps it in step with the dice dispatcher,
 * opens the dice save-up game when it is clicked, and hides it once cards are bought. OnStart
 * subscribes to CardsBuying first and then awaits the view factory. Only when that result is
 * completed does it attach the dispatcher handlers, add the widget to the canvas, hook its click
 * and show it. OnStop undoes this in reverse. It always drops the CardsBuying subscription, but
 * touches the rest only when a widget was actually created.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Bingo.RoomModules.Dice.PreRoundWidget.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using Core;
using Monosyne.Components;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Dice.PreRoundWidget
{
    internal class DicePreRoundWidgetController : ControllerBase
    {
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IOpenSaveUpGameCommand _openCommand;
        private readonly IDiceInfoProvider _moduleInfoProvider;
        private readonly IDiceViewsFactory _diceViewsFactory;
        private readonly IDiceDispatcher _diceDispatcher;
        private IDicePreRoundWidgetView _widget;

        public DicePreRoundWidgetController(IDiceDispatcher diceDispatcher, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer, BingoEventAggregator eventAggregator, 
            IOpenSaveUpGameCommand openCommand, IDiceInfoProvider moduleInfoProvider, IDiceViewsFactory diceViewsFactory)
        {
            _diceDispatcher = diceDispatcher;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _eventAggregator = eventAggregator;
            _openCommand = openCommand;
            _moduleInfoProvider = moduleInfoProvider;
            _diceViewsFactory = diceViewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            // The creation is awaited with StopToken. If the result is not completed, nothing
            // below runs, _widget stays null, and OnStop then only removes the CardsBuying
            // subscription.
            var widgetResult = await _diceViewsFactory.CreateWidgetViewAsync(_moduleInfoProvider.InfoModel, StopToken);

            if (widgetResult.IsCompleted)
            {
                // OnRollsCountChanged and OnCurrentMissionUpdated use _widget without a null
                // check. They are therefore attached only in this branch, where the widget is set
                // in the same synchronous step, and they are detached in OnStop before _widget is
                // cleared.
                _diceDispatcher.RollsCountChanged += OnRollsCountChanged;
                _diceDispatcher.CurrentMissionUpdated += OnCurrentMissionUpdated;
                _widget = widgetResult.Result;
                Canvas.AddChild(_widget);
                _widget.Clicked += OnWidgetClicked;
                _widget.ShowWidget();
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            // _widget is null when creation never completed or when OnStop already ran. In both
            // cases there are no dispatcher handlers, canvas child or click hook to undo.
            if (_widget == null)
                return;

            _diceDispatcher.RollsCountChanged -= OnRollsCountChanged;
            _diceDispatcher.CurrentMissionUpdated -= OnCurrentMissionUpdated;
            _widget.Clicked -= OnWidgetClicked;

            // The widget is detached from the canvas before it is disposed. It is then set to null
            // so that a repeated OnStop, or a later CardsBuying event, finds nothing to act on.
            Canvas.RemoveChild(_widget, ComponentRemoveMode.DetachFromParentNode);
            _widget.Dispose();
            _widget = null;
        }

        protected override void OnDispose()
        {
        }

        private async void OnWidgetClicked()
        {
            // The disposable returned by StopRoomBackMusicModal is held across the await. It is
            // disposed only after the save-up command finishes or throws.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                // Opens the DiceRoom save-up game with the current module's info model Id, marked
                // as an in-game source, and bound to this controller's ViewContext and StopToken.
                await _openCommand.ExecuteAsync(this, SaveUpGameType.DiceRoom,
                    new SaveUpData(_moduleInfoProvider.InfoModel.Id), SaveUpGameSource.InGame, ViewContext, StopToken);
            }
        }

        private void OnRollsCountChanged(int newCount)
        {
            _widget.SetDiceCount(newCount);
        }

        private void OnCurrentMissionUpdated(int currentMission)
        {
            _widget.SetGoalId(currentMission);
        }

        /// <summary>
        /// The event argument is not used. The null-conditional call covers buying that happens
        /// before the widget exists or after OnStop has cleared it.
        /// </summary>
        private void OnCardsBuying(int a)
        {
            _widget?.HideWidget();
        }
    }
}
