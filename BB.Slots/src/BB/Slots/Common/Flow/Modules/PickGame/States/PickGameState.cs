/*
 * Runs a pick game (scatter, bonus wheel or mini game) when the state is entered, then settles its
 * wins and hands control back to the parent state. A big-win popup pending in the current flow
 * data is shown and its rewards are claimed first. The game is then launched fresh or restored
 * through the launcher, and its last server response is fed through the slot requestor to get new
 * spin data. With spins locked, the game's wins are claimed and shown. The new data then picks the
 * next step: bonus spins, big-win wheels, another pick game in this same state, a big win, or
 * regular spins.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.Modules.PickGame.Services;
using BB.Slots.Common.Flow.Modules.PickGame.Views;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.MiniGame.Common;
using BB.Slots.Features.PickGames.ScatterGame.Common;
using BB.Slots.Features.PickGames.WheelBonus.Common;
using BB.Slots.Common.Ui.Popups.Base;
using Core;
using Monosyne;
using Monosyne.Events;

namespace BB.Slots.Common.Flow.Modules.PickGame.States
{
    internal class PickGameState : SlotState<IStartPickGameEvent, IStopPickGameEvent>
    {
        private readonly MachineEventsAggregator _aggregator;
        private readonly ISpinManager _spinManager;
        private readonly ISlotRequestor _slotRequestor;
        private readonly IApparatusManager _apparatusManager;
        private readonly IPickGameLauncher _pickGameLauncher;
        private readonly ISlotPopupsFactory _slotPopupsFactory;
        private readonly ISpinWinsRepository _spinWinsRepository;
        private readonly ISlotRewardsManager _slotRewardsManager;
        private readonly ISlotDataModelsHolder _slotDataModelsHolder;
        private readonly IWinMeterAggregator _winMeterAggregator;
        private readonly IBigWinPopupService _bigWinPopupService;


        public PickGameState(ISpinManager spinManager, ISlotRequestor slotRequestor, IApparatusManager apparatusManager,
            IPickGameLauncher pickGameLauncher, ISlotPopupsFactory slotPopupsFactory, ISpinWinsRepository spinWinsRepository,
            ISlotRewardsManager slotRewardsManager, ISlotDataModelsHolder slotDataModelsHolder, IWinMeterAggregator winMeterAggregator,
            IBigWinPopupService bigWinPopupService, MachineEventsAggregator aggregator)
        {
            _spinManager = spinManager;
            _slotRequestor = slotRequestor;
            _apparatusManager = apparatusManager;
            _pickGameLauncher = pickGameLauncher;
            _slotPopupsFactory = slotPopupsFactory;
            _spinWinsRepository = spinWinsRepository;
            _slotRewardsManager = slotRewardsManager;
            _slotDataModelsHolder = slotDataModelsHolder;
            _winMeterAggregator = winMeterAggregator;
            _bigWinPopupService = bigWinPopupService;
            _aggregator = aggregator;
        }

        /// <summary>
        /// The returned task covers the whole game, its result processing and the choice of the
        /// next event.
        /// </summary>
        protected override Task OnEnteredAsync(IStartPickGameEvent enterEvent)
        {
            return LauchPickGameAsync(enterEvent);
        }

        private async Task LauchPickGameAsync(IStartPickGameEvent enterEvent)
        {
            // A big win recorded in the current flow data is shown before the game, and its
            // rewards are claimed only if the popup was not cancelled.
            if (Utils.IsPresent<BigWinPopupData>(_slotDataModelsHolder.CurrentFlowData))
            {
                var bigData = Utils.GetFirstOfType<BigWinPopupData>(_slotDataModelsHolder.CurrentFlowData);

                await _bigWinPopupService.ShowBigWinAsync(bigData,  Token);
                if (!Token.IsCancellationRequested)
                {
                    await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.SpinCollectionWin,
                        new[] { RewardEvent.MiniGameWin, RewardEvent.TotalWin, RewardEvent.SpinWin, RewardEvent.BonusWin});
                }
            }

            // The flags are checked in this order, so an event with several flags set is handled
            // by the first match: scatter, then bonus wheel, then mini game.
            OperationResult<PickGameResult> resultOperation;
            if (enterEvent.IsScatterGame)
            {
                resultOperation = await LaunchScatterGameAsync(enterEvent);
            }
            else if (enterEvent.IsBonusWheel)
            {
                resultOperation = await LaunchBonusWheelGameAsync(enterEvent);
            }
            else if (enterEvent.IsMiniGame)
            {
                resultOperation = await LaunchMiniGameAsync(enterEvent);
            }
            else
            {
                // An event with none of the three flags is treated as an error, not as a
                // cancellation.
                throw new InvalidOperationException("No pick game start data found!");
            }

            // A cancelled game stops here without server processing or any event, so the state
            // stays as it is.
            if (resultOperation.IsCancelled)
            {
                return;
            }

            // The game's last server response is processed like a spin result, and the resulting
            // data drives the choice of the next event below.
            var newResultOperation = await _slotRequestor.ProcessExternalSpinResultAsync(resultOperation.Result.LastResponse, Token);

            if (newResultOperation.IsCancelled || Token.IsCancellationRequested)
            {
                return;
            }

            // Pick-game-ended is raised, then spinning is locked for result processing; the
            // finally block releases the lock even if claiming throws.
            _aggregator.PickGameEnded.Raise();
            _spinManager.LockSpin();

            try
            {
                if (enterEvent.IsScatterGame)
                {
                    await ProcessScatterGameResultsAsync();
                }
                else if (enterEvent.IsBonusWheel)
                {
                    await ProcessBonusWheelsGameResultsAsync();
                }
                else if (enterEvent.IsMiniGame)
                {
                    await ProcessMiniGameResultsAsync();
                }
            }
            finally
            {
                _spinManager.ReleaseSpin();
            }

            // This check comes after the lock is released, so a cancellation during result
            // processing still frees spinning but sends no event.
            if (Token.IsCancellationRequested)
            {
                return;

            }

            // The composers are tried in this order and the first match wins; regular spins is the
            // fallback when none applies.
            if (DefaultSlotEventsComposer.TryComposeBonusSpinsStart(newResultOperation.Result, false, true, out StartBonusSpinsEvent bonusStartEvent))
            {
                ParentState.SendEvent(bonusStartEvent);
            }
            else if (DefaultSlotEventsComposer.TryComposeBigWinWheelsStart(newResultOperation.Result, out IStartBigWinWheelsEvent bigWinWheelsStartEvent))
            {
                ParentState.SendEvent(bigWinWheelsStartEvent as Event);
            }
            else if (DefaultSlotEventsComposer.TryComposePickGameStart(newResultOperation.Result, out IStartPickGameEvent pickGameStartEvent))
            {
                // A further pick game recurses into this method inside the same state instead of
                // going through the parent, so chained games repeat the whole sequence, including
                // the big-win check.
                await LauchPickGameAsync(pickGameStartEvent);
            }
            else if (DefaultSlotEventsComposer.TryComposeBigWinEvent(newResultOperation.Result, out StartBigWinEvent bigWinEvent))
            {
                ParentState.SendEvent(bigWinEvent);
            }
            else
            {
                ParentState.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(newResultOperation.Result) as Event);
            }
        }

        /// <summary>
        /// A restore passes a zero initial amount and the event's restore frame. A fresh start
        /// first shows the start popup and waits for it to close, then passes the event's win
        /// amount.
        /// </summary>
        private async Task<OperationResult<PickGameResult>> LaunchScatterGameAsync(IStartPickGameEvent enterEvent)
        {
            if (enterEvent.IsRestore)
            {
                var scatterType = GetScatterGameType(enterEvent.ScatterRestoreData.ScatterType);

                var restoreData =
                    new ScatterPickGameRestoreData
                    {
                        InitAmount = 0,
                        Frame = enterEvent.ScatterRestoreData.Frame,
                        Type = scatterType
                    };

                return await _pickGameLauncher.RestorePickGameAsync(restoreData);
            }

            await _slotPopupsFactory.ShowSlotPopupAsync<IPickGameStartPopup, Unit>(
                behavior: BB.UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);

            // On cancellation while the popup was open, a default-constructed result is returned
            // and the game is not launched.
            if (Token.IsCancellationRequested)
            {
                return new OperationResult<PickGameResult>();
            }

            var gameType = GetScatterGameType(enterEvent.ScatterStartData.ScatterType);
            var startData =
                new ScatterPickGameStartData
                {
                    InitAmount = enterEvent.ScatterStartData.WinAmount,
                    Frame = enterEvent.ScatterStartData.Frame,
                    Type = gameType
                };

            return await _pickGameLauncher.LaunchPickGameAsync(startData);
        }

        /// <summary>
        /// An explicit type from the event is used as is; Undefined, as set by the scatter start
        /// processor, falls back to the scatter game type in the machine assets.
        /// </summary>
        private ScatterGameType GetScatterGameType(ScatterGameType fromEvent)
        {
            if (fromEvent != ScatterGameType.Undefined)
            {
                return fromEvent;
            }

            return _slotDataModelsHolder.MachineDataModel.Assets.ScatterGame.Type;
        }

        /// <summary>
        /// With a mini game win recorded, the scatter and mini game wins are merged into one
        /// win-meter update while the rewards are claimed silently in parallel. Otherwise only the
        /// scatter-related rewards are claimed, using the non-silent params only while the
        /// apparatus is active.
        /// </summary>
        private async Task ProcessScatterGameResultsAsync()
        {
            if(_spinWinsRepository.Contains(RewardEvent.MiniGameWin))
            {
                var scatterWin = _spinWinsRepository.GetWinIndicatorData(RewardEvent.ScatterWin);
                var miniGameWin = _spinWinsRepository.GetWinIndicatorData(RewardEvent.MiniGameWin);

                var summary = WinIndicatorData.Merge(scatterWin, miniGameWin);

                await Task.WhenAll(_winMeterAggregator.AddWinAsync(summary, Token),
                    _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.AfterScatterSilent,
                        new[] { RewardEvent.MiniGameWin, RewardEvent.ScatterWin, RewardEvent.PickGameWin, RewardEvent.TotalWin, RewardEvent.SpinWin, RewardEvent.BonusWin }));
            }
            else
            {
                var param = _apparatusManager.IsApparatusActive
                    ? SlotRewardsProcessingParams.AfterScatter
                    : SlotRewardsProcessingParams.AfterScatterSilent;

                await _slotRewardsManager.ClaimRewardsAsync(param, new[]
                    { RewardEvent.ScatterWin, RewardEvent.PickGameWin, RewardEvent.TotalWin, RewardEvent.SpinWin, RewardEvent.BonusWin });
            }
        }

        /// <summary>
        /// Follows the same start/restore split as the scatter launch, but with no start popup and
        /// no type lookup.
        /// </summary>
        private async Task<OperationResult<PickGameResult>> LaunchBonusWheelGameAsync(
            IStartPickGameEvent enterEvent)
        {
            if (enterEvent.IsRestore)
            {
                var restoreData =
                    new WheelBonusGameRestoreData
                    {
                        InitAmount = 0,
                        Frame = enterEvent.WheelRestoreData.Frame
                    };

                return await _pickGameLauncher.RestorePickGameAsync(restoreData);
            }

            var startData =
                new WheelBonusGameStartData
                {
                    InitAmount = enterEvent.WheelStartData.WinAmount,
                    Frame = enterEvent.WheelStartData.Frame
                };

            return await _pickGameLauncher.LaunchPickGameAsync(startData);
        }

        private async Task ProcessBonusWheelsGameResultsAsync()
        {
            // With a pending mini game win, the wheel and mini game wins are merged, and both are
            // claimed silently before the merged amount goes to the win meter.
            if (_slotRewardsManager.HasRewards(RewardEvent.MiniGameWin))
            {
                var bonusWinData = _spinWinsRepository.GetWinIndicatorData(RewardEvent.WheelBonusWin);
                var miniGameWin = _spinWinsRepository.GetWinIndicatorData(RewardEvent.MiniGameWin);

                var winData = WinIndicatorData.Merge(bonusWinData, miniGameWin);
                _slotRewardsManager.ClaimRewardsSilent(RewardEvent.MiniGameWin);
                _slotRewardsManager.ClaimRewardsSilent(RewardEvent.WheelBonusWin);

                await _winMeterAggregator.AddWinAsync(winData, Token);
            }
            else if (_apparatusManager.IsApparatusActive)
            {
                // Without a mini game win, the wheel win is claimed with visible processing only
                // while the apparatus is active; otherwise it is claimed silently.
                await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.AfterWheelBonus, new[]
                   { RewardEvent.WheelBonusWin });
            }
            else
            {
                _slotRewardsManager.ClaimRewardsSilent(RewardEvent.WheelBonusWin);
            }
        }

        /// <summary>
        /// Mirrors the scatter launch: a restore passes a zero initial amount, and a fresh start
        /// shows the start popup first and returns early if cancelled while it is open.
        /// </summary>
        private async Task<OperationResult<PickGameResult>> LaunchMiniGameAsync(IStartPickGameEvent enterEvent)
        {
            if (enterEvent.IsRestore)
            {
                var restoreData =
                    new MiniPickGameRestoreData
                    {
                        InitAmount = 0,
                        Frame = enterEvent.MiniRestoreData.Frame
                    };

                return await _pickGameLauncher.RestorePickGameAsync(restoreData);
            }

            await _slotPopupsFactory.ShowSlotPopupAsync<IPickGameStartPopup, Unit>(
                behavior: BB.UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);

            if (Token.IsCancellationRequested)
            {
                return new OperationResult<PickGameResult>();
            }


            var startData =
                new MiniPickGameStartData
                {
                    InitAmount = enterEvent.MiniStartData.WinAmount,
                    Frame = enterEvent.MiniStartData.Frame
                };

            return await _pickGameLauncher.LaunchPickGameAsync(startData);
        }

        /// <summary>
        /// Same shape as the scatter results, but with the mini game params, and the wheel bonus
        /// win is also in both claimed sets.
        /// </summary>
        private async Task ProcessMiniGameResultsAsync()
        {
            if (_spinWinsRepository.Contains(RewardEvent.MiniGameWin))
            {
                var scatterWin = _spinWinsRepository.GetWinIndicatorData(RewardEvent.ScatterWin);
                var miniGameWin = _spinWinsRepository.GetWinIndicatorData(RewardEvent.MiniGameWin);

                var summary = WinIndicatorData.Merge(scatterWin, miniGameWin);

                await Task.WhenAll(_winMeterAggregator.AddWinAsync(summary, Token),
                    _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.AfterMiniGameSilent,
                        new[] { RewardEvent.MiniGameWin, RewardEvent.ScatterWin, RewardEvent.WheelBonusWin, RewardEvent.PickGameWin, RewardEvent.TotalWin, RewardEvent.SpinWin, RewardEvent.BonusWin }));
            }
            else
            {
                var param = _apparatusManager.IsApparatusActive
                    ? SlotRewardsProcessingParams.AfterMiniGame
                    : SlotRewardsProcessingParams.AfterMiniGameSilent;

                await _slotRewardsManager.ClaimRewardsAsync(param, new[]
                    { RewardEvent.ScatterWin, RewardEvent.WheelBonusWin, RewardEvent.PickGameWin,
                        RewardEvent.TotalWin, RewardEvent.SpinWin, RewardEvent.BonusWin });
            }
        }

        /// <summary>
        /// Leaving the state needs no cleanup, because all the work runs in the entry task.
        /// </summary>
        protected override Task OnExitAsync(IStopPickGameEvent exitEvent)
        {
            return Core.Utils.TaskUtils.CompletedTask;
        }
    }
}
