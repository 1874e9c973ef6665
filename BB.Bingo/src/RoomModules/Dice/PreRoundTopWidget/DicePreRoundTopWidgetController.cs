/*
 * Drives the dice progress widget shown at the top of the room before a round. OnStart subscribes
 * to card buying, loads the view and fills it from the provider's info and widget models. It then
 * sets up the round rewards and either the last-round label or the final rewards, hooks the click
 * and dispatcher events, and adds the view to the canvas. Dispatcher events keep the balance,
 * progress, round text and rewards current. A card purchase disables the widget even if it arrives
 * while the view is still loading. OnStop detaches everything and disposes the view.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Assets;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views;
using BB.Controllers;
using BB.Features.Dice.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Bingo.RoomModules.Dice.PreRoundTopWidget
{
    internal class DicePreRoundTopWidgetController : ControllerBase
    {
        private readonly IDiceViewsFactory _diceViewsFactory;
        private readonly IDiceInfoProvider _diceInfoProvider;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private IDicePreRoundTopWidgetView _preRoundTopWidgetView;
        /// <summary>
        /// Remembers a card purchase that arrives before the view exists, so it can be applied once
        /// the view loads.
        /// </summary>
        private bool _isCardsBought;

        public DicePreRoundTopWidgetController(
            IDiceViewsFactory diceViewsFactory,
            IDiceInfoProvider diceInfoProvider,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IOpenSaveUpGameCommand openSaveUpGameCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IDiceDispatcher diceDispatcher,
            BingoEventAggregator bingoEventAggregator)
        {
            _diceViewsFactory = diceViewsFactory;
            _diceInfoProvider = diceInfoProvider;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _diceDispatcher = diceDispatcher;
            _bingoEventAggregator = bingoEventAggregator;
        }

        #region Controller

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Subscribed before the first await so a purchase made during loading is not missed.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            var result = await _diceViewsFactory.CreatePreRoundTopWidgetViewAsync(StopToken);
            // If the controller stopped or the load was cancelled, any loaded view is disposed.
            // The field is still null here, so OnStop has nothing of it to clean up.
            if (IsControllerDead || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return;
            }

            _preRoundTopWidgetView = result.Result;
            _preRoundTopWidgetView.SetBalance(_diceInfoProvider.InfoModel.Rolls);
            _preRoundTopWidgetView.SetProgress(_diceInfoProvider.WidgetDataModel.CurrentMissionProgress);
            _preRoundTopWidgetView.SetRoundInfo(_diceInfoProvider.WidgetDataModel.CurrentMissionNumber, _diceInfoProvider.WidgetDataModel.LastMissionNumber);
            _preRoundTopWidgetView.TimerComponent.StartTimer(_diceInfoProvider.InfoModel.ExpirationDate);

            // Applies a purchase recorded while the view was loading.
            if (_isCardsBought)
            {
                _preRoundTopWidgetView.DisableWidget();
            }

            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.RoundRewardComponent, _diceInfoProvider.WidgetDataModel.CurrentMissionRewards, StopToken);
            // Each await can outlive the controller, so it is rechecked before touching the view
            // again.
            if (IsControllerDead) return;

            // E.g. mission 5 of 5 shows the last-round label, while 3 of 5 shows the final reward
            // area filled with LastMissionRewards.
            if (_diceInfoProvider.WidgetDataModel.CurrentMissionNumber == _diceInfoProvider.WidgetDataModel.LastMissionNumber)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
            else
            {
                _preRoundTopWidgetView.ShowFinalRewards();
                await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.FinalRewardComponent, _diceInfoProvider.WidgetDataModel.LastMissionRewards, StopToken);
                if (IsControllerDead) return;
            }

            // Handlers are attached only after setup, and the dispatcher handlers use the view
            // without null checks.
            _preRoundTopWidgetView.Clicked += OnPreRoundTopWidgetClicked;

            _diceDispatcher.RollsCountChanged += OnRollsCountChanged;
            _diceDispatcher.ProgressChanged += OnProgressChanged;
            _diceDispatcher.RoundCompleted += OnRoundCompleted;
            _diceDispatcher.EventCompleted += OnEventCompleted;

            Canvas.AddChild(_preRoundTopWidgetView);
        }

        /// <summary>
        /// View-bound handlers and the canvas child are removed only when the view was assigned.
        /// The field is then cleared so later card-buying events skip the view.
        /// </summary>
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            if (_preRoundTopWidgetView != null)
            {
                _preRoundTopWidgetView.Clicked -= OnPreRoundTopWidgetClicked;

                _diceDispatcher.RollsCountChanged -= OnRollsCountChanged;
                _diceDispatcher.ProgressChanged -= OnProgressChanged;
                _diceDispatcher.RoundCompleted -= OnRoundCompleted;
                _diceDispatcher.EventCompleted -= OnEventCompleted;

                Canvas.RemoveChild(_preRoundTopWidgetView);
                _preRoundTopWidgetView.Dispose();

                _preRoundTopWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        #endregion

        private async void OnPreRoundTopWidgetClicked()
        {
            // The handle from StopRoomBackMusicModal is disposed only after the save-up game
            // command's task completes.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                // Opens the badges progression save-up game for this event's Id, with the dynamic
                // dock as its source.
                await _openSaveUpGameCommand.ExecuteAsync(this, SaveUpGameType.BagesProgression, new SaveUpData(_diceInfoProvider.InfoModel.Id), SaveUpGameSource.DynamicDock, ViewContext, StopToken);
            }
        }

        #region Commands

        /// <summary>
        /// Switches the reward area to final rewards and fills it with the rewards passed by the
        /// dispatcher.
        /// </summary>
        private async void OnEventCompleted(IReadOnlyList<RewardModel> finalRewards)
        {
            _preRoundTopWidgetView.ShowFinalRewards();
            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.FinalRewardComponent, finalRewards, StopToken);
        }

        /// <summary>
        /// Updates the round text and shows the last-round label when the new mission is the last
        /// one. The round rewards are always refreshed.
        /// </summary>
        private async void OnRoundCompleted(int currentMission, int lastMission, IReadOnlyList<RewardModel> currentRewards)
        {
            _preRoundTopWidgetView.SetRoundInfo(currentMission, lastMission);
            if (currentMission == lastMission)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }

            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.RoundRewardComponent, currentRewards, StopToken);
        }

        private void OnProgressChanged(int value)
        {
            _preRoundTopWidgetView.SetProgress(value);
        }

        private void OnRollsCountChanged(int count)
        {
            _preRoundTopWidgetView.SetBalance(count);
        }

        private void OnCardsBuying(int a)
        {
            _isCardsBought = true;
            // Null-conditional because a purchase can arrive before the view has loaded.
            _preRoundTopWidgetView?.DisableWidget();
        }

        #endregion
    }
}
