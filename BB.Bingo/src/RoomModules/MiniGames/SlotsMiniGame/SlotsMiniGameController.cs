/*
 * Runs the slots mini game on top of the shared mini game base, which supplies the model, the
 * view, the server step and reward handling. StartInternal wires the buttons, creates the paytable
 * child and loads the sounds. It then creates the reels child with those sounds and treats any
 * reels result as a failed game; only after that is the saved bet restored and Spin enabled. A bet
 * change saves the index and sends ChangeBetEvent down to the children. A spin locks the controls,
 * runs the server step while the reels turn, stops them on the result, shows any reward and then
 * unlocks. _isSpinning guards both bet changes and new spins.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.ErrorHandling;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Communication;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Events;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels;
using BB.Commands;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame
{
    /// <summary>
    /// The slots mini game: the bet steps up and down through the game's bets (the last one is
    /// kept for the next room), a spin pays the bet through the server, the reels stop on the
    /// step's symbols, and a won prize is highlighted in the paytable and shown in the win meter
    /// (the bet's dearest prize as a big win). The tooltip shows for its time at the start.
    /// </summary>
    internal class SlotsMiniGameController : AbstractMiniGameController<ISlotsMiniGameMainView>
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly SlotsMiniGameSettings _settings;

        private SlotsMiniGamePaytableController _paytableController;
        private SlotsMiniGameReelsController _reelsController;
        private ISlotsMiniGameSoundsView _soundsView;
        /// <summary>
        /// Mirrors CurrentBet's place in Model.Bets; ChangeBet steps from it.
        /// </summary>
        private int _betIndex;
        private bool _isSpinning;

        public SlotsMiniGameController(MiniGameModel model, IBingoSession session, IMiniGameApi api,
            ICreateResourceCommand createCommand, IRewardsManager rewardsManager, BingoEventAggregator aggregator,
            IMiniGamePathProvider miniGamePathProvider, Func<INetworkExecutionStrategyBuilder> strategyFactory,
            ICreateControllerCommand createControllerCommand, SlotsMiniGameSettings settings)
            : base(model, session, api, createCommand, rewardsManager, aggregator, miniGamePathProvider, strategyFactory)
        {
            _createControllerCommand = createControllerCommand;
            _settings = settings;
        }

        /// <summary>
        /// The skin is the bundle id passed to the paytable for its reward views.
        /// </summary>
        protected override string BundleId => Model.Skin;

        protected override void OnInitialize()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override async void StartInternal()
        {
            View.BetUpClicked += OnBetUpClicked;
            View.BetDownClicked += OnBetDownClicked;
            View.SpinStopClicked += OnSpinStopClicked;

            // The paytable is created before any await, so it is already listening when the first
            // bet change is sent.
            _paytableController = _createControllerCommand.CreateAndAddController<SlotsMiniGamePaytableController, SlotsMiniGamePaytableController.Parameters>(
                this, new SlotsMiniGamePaytableController.Parameters(Model, View.Paytable, BundleId));

            var sounds = await CreateCommand.ExecuteAsync<ISlotsMiniGameSoundsView>(GetObjectPath("sounds"), DownloadSettings.Default, StopToken);
            // A failed sounds load ends start-up here: no reels and no restored bet, and
            // _reelsController stays null, which OnSpinStopClicked refuses.
            if (!IsControllerAlive || !sounds.IsCompleted)
            {
                return;
            }

            _soundsView = sounds.Result;
            View.Content.AddChild(_soundsView);

            _reelsController = _createControllerCommand.CreateAndAddController<SlotsMiniGameReelsController, SlotsMiniGameReelsController.Parameters>(
                this, new SlotsMiniGameReelsController.Parameters(Model, View.Content.FindById<ContainerNode>("reels"),
                    GetObjectPath("symbols"), _soundsView));
            // The reels controller reports a result only when its symbols fail to load, so any
            // result ends the game as failed.
            WaitForResult(_reelsController, (_, reason) =>
            {
                Complete(new MiniGameFailedResult(this));
                return Task.CompletedTask;
            });

            // The last bet chosen, within the game's bets.
            _betIndex = Math.Max(0, Math.Min(_settings.LastBetIndex.Value, Model.Bets.Length - 1));
            CurrentBet = Model.Bets[_betIndex];
            View.ToggleSpinStopButton(SpinStopButtonState.Spin, true);

            // Awaited last, after Spin is enabled, so the game is playable while the tooltip
            // shows.
            await ShowTooltipAsync();
        }

        protected override void StopInternal()
        {
            View.BetUpClicked -= OnBetUpClicked;
            View.BetDownClicked -= OnBetDownClicked;
            View.SpinStopClicked -= OnSpinStopClicked;
        }

        protected override void OnBetChanged(MiniGameBetModel bet)
        {
            // Array.IndexOf finds the bet by equality; a bet not in Model.Bets gives -1, and that
            // -1 is saved as well.
            _betIndex = Array.IndexOf(Model.Bets, bet);
            _settings.LastBetIndex.Value = _betIndex;

            View.SetBet(bet);
            // Sent down to the child controllers; the paytable handles it by rebuilding its rows
            // for this index.
            DispatchDivingEvent(new ChangeBetEvent(_betIndex));
        }

        private void OnBetUpClicked() => ChangeBet(1);

        private void OnBetDownClicked() => ChangeBet(-1);

        /// <summary>
        /// A step past either end keeps the bet and plays the limit's sound.
        /// </summary>
        private void ChangeBet(int step)
        {
            // Closed betting or a running spin ignores the click silently, with no sound.
            if (IsBettingClosed || _isSpinning)
            {
                return;
            }

            var index = _betIndex + step;
            if (index < 0 || index >= Model.Bets.Length)
            {
                View.PlayBetSound(step > 0 ? BetSoundType.MaxBetReached : BetSoundType.MinBetReached);
                return;
            }

            // With four bets: stepping from 1 to 2 plays Increase, from 2 to 3 plays MaxBet, and
            // any step down plays Decrease.
            View.PlayBetSound(step < 0 ? BetSoundType.Decrease
                : index == Model.Bets.Length - 1 ? BetSoundType.MaxBet : BetSoundType.Increase);
            CurrentBet = Model.Bets[index];
        }

        private async void OnSpinStopClicked()
        {
            // Every refusal happens before any state changes, and CheckBalance is asked only when
            // the other checks pass.
            if (_isSpinning || IsBettingClosed || _reelsController == null || !CheckBalance())
            {
                return;
            }

            _isSpinning = true;
            View.ToggleControls(false);
            // The button shows Stop but stays disabled for the whole spin, so a spin cannot be cut
            // short.
            View.ToggleSpinStopButton(SpinStopButtonState.Stop, false);
            View.HideWinMeter();
            // Clears the paytable highlight of the previous win before the reels start.
            DispatchDivingEvent(new HideRewardEvent());

            _reelsController.Spin();

            // The server step runs while the reels are already spinning.
            var result = await PerformStepAsync(StopToken);

            // A failed step has already completed the game.
            if (!result.IsCompleted || !IsControllerAlive)
            {
                return;
            }

            var step = result.Result;
            // Returns once every reel has stopped, in order, on step.View.
            await _reelsController.StopAsync(step.View, step.WinningSymbols, StopToken);

            if (TryResolveStepReward(step, out var reward))
            {
                // The row is the first prize of the current bet with the reward's type; if none
                // matches, the index is -1 and no row is highlighted.
                var prizeIndex = Array.FindIndex(CurrentBet.Prizes, p => p.Type == reward.Type);
                _paytableController.Highlight(prizeIndex);
                _soundsView.PlayRewardSound(reward);

                // The bet's last prize counts as the big win: with five prizes, prizeIndex 4 plays
                // the big win before the win meter.
                if (prizeIndex == CurrentBet.Prizes.Length - 1)
                {
                    await View.AnimateBigWinAsync();
                }

                await View.AnimateWinMeterAsync(reward);
            }

            _isSpinning = false;
            // Controls unlock only if betting is still open; otherwise the button shows
            // BettingClosed and stays disabled.
            View.ToggleControls(!IsBettingClosed);
            View.ToggleSpinStopButton(IsBettingClosed ? SpinStopButtonState.BettingClosed : SpinStopButtonState.Spin, !IsBettingClosed);
        }

        /// <summary>
        /// The tooltip shows for its display time; its impression is reported.
        /// </summary>
        private async Task ShowTooltipAsync()
        {
            // With no tooltip in the model, nothing is loaded.
            if (Model.Tooltip == null)
            {
                return;
            }

            var tooltip = await CreateCommand.ExecuteAsync<ISlotsMiniGameTooltipView>(GetObjectPath("tooltip"), DownloadSettings.Default, StopToken);
            if (!IsControllerAlive || !tooltip.IsCompleted)
            {
                return;
            }

            tooltip.Result.SetText(Model.Tooltip.Text);
            View.AddTooltip(tooltip.Result);
            tooltip.Result.Show();
            // The impression is reported before the display timer starts.
            await SendTooltipImpressionAsync();

            // DisplayDurationS is in seconds and is scaled to the milliseconds the wait takes, so
            // 2.5 gives 2500; the wait follows the content node's frame pulse.
            await MonosyneTimer.WaitSafeAsync(Model.Tooltip.DisplayDurationS * 1000f, View.Content.GetFramePulse(), StopToken);
            tooltip.Result.Hide();
        }
    }
}
