/*
 * Runs a bonus round of prize wheels. It loads the wheels view, then takes the wheel data either
 * from a restored frame or from a connect call to the wheels service, and turns each wheel into a
 * fixed array of nine sector prizes. In each round a single spin-button click starts every wheel.
 * Each wheel's animation and reward display are driven by diving events whose awaitable barriers
 * are resolved by child controllers further down. After a round the controller may offer a respin
 * and then a purchase, each at most once, through child controllers; an accepted offer fetches new
 * results and replays the round. At the end it closes the game on the server if that has not
 * happened yet, checks whether the items won finish the city collection, runs a finish controller
 * and completes with the last spin result. `_frame`, `_wheelsModel` and `_spinResult` are replaced
 * by every successful service call, and after each await the code checks `IsControllerAlive` and
 * stops quietly once the controller is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Utils.ControllerInitializer;
using BB.Features.Communication;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Packages;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;
using PackageList =  Packages.PackageList;
using BB.Slots.Common.Networking.Models;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    /// <summary>
    /// Completes with `BigWinWheelsFailedResult` only when the view load or the first connect does
    /// not complete while the controller is alive, and otherwise with `BigWinWheelsCompletedResult`
    /// carrying `_spinResult` after the finish controller returns.
    /// </summary>
    internal class BigWinWheelsController : ControllerWithResultBase<BigWinWheelsResultBase>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BigWinWheelsController");

        /// <summary>
        /// Every wheel gets exactly nine sector slots, and reward positions are mapped to index
        /// `Position - 1`, so the server's positions must lie in 1..9.
        /// </summary>
        private const int SectorsCount      = 9;
        /// <summary>
        /// Tag of the cancellable this controller registers on the navigation stack while it runs.
        /// </summary>
        private const string NavigationTag  = "BigWinWheels";
        private readonly BigWinWheelsControllerParams _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly NavigationStack _navigationStack;
        private readonly ISlotErrorHandler _slotErrorHandler;
        private readonly IWheelsServiceApi _wheelsServiceApi;
        private readonly IMachineSoundModel _machineSoundModel;
        private readonly IBigWinWheelsSoundModel _bigWinWheelsSoundModel;
        private readonly IBigWinWheelsControllerInitializer[] _bigWinWheelsControllerInitializers;
        /// <summary>
        /// Items of the current city's collection, captured once here; they are used both to
        /// resolve reward item ids and to test whether the collection is finished.
        /// </summary>
        private readonly IReadOnlyList<BB.Features.Models.Collections.CollectionItem> _collectionItems;
        /// <summary>
        /// Winning prizes from every round whose game was closed on the server before a purchased
        /// replay, plus the final round; finish uses them to count items across rounds.
        /// </summary>
        private readonly List<SectorPrize> _allWinningPrizes;
        private readonly ICancallable _cancellationHandler;
        /// <summary>
        /// Count of one, so only one stopped wheel at a time runs its stop and reward events and
        /// updates `_totalWin`, even though all wheels spin concurrently.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Starts from the parameters' `TotalWin` and grows by each unlocked winning prize's
        /// amount; it is reset to that start value when a respin is accepted.
        /// </summary>
        private long _totalWin;
        /// <summary>
        /// Set once the server completion call succeeds, and cleared again after a purchased
        /// reconnect so that the new game is also closed at finish.
        /// </summary>
        private bool _isCompleted;
        private bool _isRespinUsed;
        private bool _isPurchaseUsed;
        /// <summary>
        /// Indexed `[wheel][sector]` with nine sectors per wheel; `_spinWinningPrizes` holds the
        /// awarded prize of each wheel at the same wheel index.
        /// </summary>
        private SectorPrize[][] _allPrizes;
        private SectorPrize[] _spinWinningPrizes;
        private IBigWinWheelsView _view;
        private BigWinWheelsModel _wheelsModel;
        private BigWinWheelsFrameModel _frame;
        private SpinResultModel _spinResult;

        public BigWinWheelsController(BigWinWheelsControllerParams parameters,
            ICreateControllerCommand createControllerCommand,
            ICreateResourceCommand createResourceCommand, 
            GameSession gameSession,
            NavigationStack navigationStack,
            ISlotErrorHandler slotErrorHandler,
            IWheelsServiceApi wheelsServiceApi,
            ISlotUserSession slotUserSession,
            IMachineSoundModel machineSoundModel,
            IBigWinWheelsSoundModel bigWinWheelsSoundModel,
            IBigWinWheelsControllerInitializer[] bigWinWheelsControllerInitializers)
        {
            _parameters                         = parameters;
            _createControllerCommand            = createControllerCommand;
            _createResourceCommand              = createResourceCommand;
            _navigationStack                    = navigationStack;
            _slotErrorHandler                   = slotErrorHandler;
            _wheelsServiceApi                  = wheelsServiceApi;
            _machineSoundModel                  = machineSoundModel;
            _bigWinWheelsSoundModel             = bigWinWheelsSoundModel;
            _bigWinWheelsControllerInitializers = bigWinWheelsControllerInitializers;
            _collectionItems                   = gameSession.Collections[slotUserSession.CityId].Items;
            _allWinningPrizes                  = new List<SectorPrize>();
            // `OnCanceled` only returns `HasCanceled` and takes no other action.
            _cancellationHandler                = new ActionCancellable(OnCanceled, NavigationTag);
           _semaphore                          = new SemaphoreSlim(1);
        }

        /// <summary>
        /// Each injected initializer receives this controller once, before `OnStart` runs.
        /// </summary>
        protected override void OnInitialize()
        {
            foreach (var initializer in _bigWinWheelsControllerInitializers)
            {
                initializer.Initialize(this);
            }
        }

        /// <summary>
        /// Registers the cancellable first so that it is already on the stack while the view
        /// downloads; the registration is undone in `OnStop`.
        /// </summary>
        protected override async void OnStart()
        {
            _navigationStack.Register(_cancellationHandler);
            var createViewTask = await _createResourceCommand.ExecuteAsync<IBigWinWheelsView>(PackageList.BigWinWheelsMainScenePath, BB.Features.Resources.Remote.Models.DownloadSettings.Default, StopToken);

            // A stopped controller returns without any result, while a live one whose view load
            // did not complete reports failure.
            if (!IsControllerAlive || !createViewTask.IsCompleted)
            {
                if (!IsControllerAlive)
                {
                    return;
                }

                Complete(new BigWinWheelsFailedResult(this));
                return;
            }

            // A restored session takes its frame and wheel model from the parameters without
            // calling the service, so `_spinResult` is first set by a later service call such as
            // the completion call at finish.
            if (_parameters.IsRestored)
            {
                _frame        = _parameters.RestoredFrame;
                _wheelsModel = _frame.BigWinGame;
            }
            else
            {
                var spinTask = await ConnectAsync();

                if (!IsControllerAlive || !spinTask.IsCompleted)
                {
                    if (IsControllerAlive)
                    {
                        Complete(new BigWinWheelsFailedResult(this));
                    }

                    return;
                }
            }

            // `UpdatePrizes` needs `_wheelsModel`, which both branches above have set by this
            // point.
            _view = createViewTask.Result;
            Canvas.AddChild(_view);
            UpdatePrizes();
           _totalWin = _parameters.TotalWin;
            _view.ToggleCoinsMultiplierContainer(false);
            // The special-win sound is looped, and the intro message is shown only on a fresh
            // start, so a restored session goes straight on.
            _bigWinWheelsSoundModel.GetSpecialWinSound(_parameters.WinType).Play(true);
            if (!_parameters.IsRestored) await _view.ShowMessageAsync(_parameters.WinType, _parameters.TotalWin);

            if (!IsControllerAlive)
            {
                return;
            }

            // Child controllers are created after `_totalWin` is set, because the reward panels
            // controller is given its current value.
            await CreateMainControllersAsync();

            if (!IsControllerAlive)
            {
                return;
            }

            _view.CollapseSpinContainer();
            // Machine music is replaced by the looped wheels music, and `ReleaseSnapshotEvent` is
            // sent up the controller tree.
            _machineSoundModel.GetSpinMusic().Stop();
            _machineSoundModel.GetBonusMusic().Stop();
            _bigWinWheelsSoundModel.GetBigWinWheelsMusic().Play(true);
            DispatchBubblingEvent(new ReleaseSnapshotEvent());

            // The configure flag is `true` only for this first setup; respin and purchase replays
            // send `false`.
            DispatchDivingEvent(new BigWinWheelsConfigureEvent(_allPrizes, true));
            await StartGameAsync(_parameters.IsRestored);
        }

        /// <summary>
        /// Undoes `OnStart`: it stops the music, unregisters the cancellable and disposes the view
        /// only if it was created.
        /// </summary>
        protected override void OnStop()
        {
            _bigWinWheelsSoundModel.GetBigWinWheelsMusic().Stop();
            _navigationStack.Unregister(_cancellationHandler);

            if (_view != null)
            {
                Canvas.RemoveChild(_view, ComponentRemoveMode.Dispose);
            }
        }

        protected override void OnDispose()
        {
        }

        private CancelResult OnCanceled()
        {
            return CancelResult.HasCanceled;
        }

        /// <summary>
        /// Shows the wheels only when they are hidden, so replays with visible wheels skip straight
        /// to the spin button. It then waits for one click, which is cancelled by `StopToken`, and
        /// spins every wheel at once.
        /// </summary>
        private async Task StartGameAsync(bool restore)
        {
            if (_view.AreWheelsHidden)
            {
                await ShowWheelsAsync(restore);
            }

            await _view.ToggleSpinContainerAsync(isVisible: true);
            var spinTask = await TaskUtils.OperationResultFromEvent(handler => _view.SpinButton.Clicked += handler,
                                                                    handler => _view.SpinButton.Clicked -= handler,
                                                                    StopToken);

            if (spinTask.IsCancelled || !IsControllerAlive)
            {
                return;
            }

            await _view.ToggleSpinContainerAsync(isVisible: false);

            // One task per wheel, locked wheels included; locked wheels still spin, but
            // `OnWheelStoppedAsync` skips their stop and reward steps.
            var wheelTasks  = new Task[_spinWinningPrizes.Length];
            
            for (var i = 0; i < _spinWinningPrizes.Length; i++)
            {
                wheelTasks[i] = ProcessWheelAsync(i, _spinWinningPrizes[i]);
            }

            // `ProcessWheelsResult` runs only after every wheel has stopped and had its reward
            // processed.
            await Task.WhenAll(wheelTasks);

            if (IsControllerAlive)
            {
                ProcessWheelsResult();
            }
        }

        /// <summary>
        /// The accelerate event carries the target sector and the wheel index. A handler below
        /// resolves the indexed barrier when that wheel stops, and only then does the stop
        /// processing begin.
        /// </summary>
        private async Task ProcessWheelAsync(int index, SectorPrize prize)
        {
            var barrier = new BigWinWheelsIndexedAsyncEvent(index);
            DispatchDivingEvent(new BigWinWheelAccelerateEvent(prize.Position, index, barrier));
            await barrier.WaitForResultAsync();

            if (IsControllerAlive)
            {
                await OnWheelStoppedAsync(index);
            }
        }

        private async Task ShowWheelsAsync(bool restore)
        {
            _view.ToggleBackgroundFade(isVisible: true);
            // `restore` picks the restore animation instead of the show animation; the collections
            // panel appears only after either one ends.
            await Task.WhenAll(restore ? _view.RestoreWheelsAsync() : _view.ShowWheelsAsync());
            _view.ToggleCollectionsPanel(isVisible: true);

            var barrier = new AsyncEvent();
            // Only active wheels blink, and the round waits until the handler resolves the
            // barrier.
            DispatchDivingEvent(new BigWinWheelsBlinkEvent(_wheelsModel.ActiveWheelIndexes, barrier));
            await barrier.WaitForResultAsync();
        }

        /// <summary>
        /// The reward event gets the total from before this prize is added. For example, with a
        /// total of 1000 and a prize of 250, the event carries 1000 and `_totalWin` becomes 1250. A
        /// locked prize adds nothing and returns at once.
        /// </summary>
        private Task OnStopProcessedAsync(int index)
        {
            var prize = _spinWinningPrizes[index];

            if (!prize.IsLocked)
            {
                var barrier = new BigWinWheelsIndexedAsyncEvent(index);
                DispatchDivingEvent(new BigWinWheelRewardEvent(_totalWin, prize, barrier));
                _totalWin += prize.Amount;

                return barrier.WaitForResultAsync();
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Locked wheels do nothing. For the others, the wait sits inside `try` so that `finally`
        /// always releases, and a cancellation exception is swallowed only when `StopToken`
        /// requested it.
        /// </summary>
        private async Task OnWheelStoppedAsync(int index)
        {
            if (!_spinWinningPrizes[index].IsLocked)
            {
                try
                {
                    await _semaphore.WaitAsync();
                    var barrier = new BigWinWheelsIndexedAsyncEvent(index);
                    DispatchDivingEvent(new BigWinWheelsProcessStopEvent(index, _spinWinningPrizes[index], barrier));
                    await barrier.WaitForResultAsync();

                    if (IsControllerAlive)
                    {
                        await OnStopProcessedAsync(index);
                    }
                }
                catch (OperationCanceledException)when (StopToken.IsCancellationRequested)
                {
                }
                finally
                {
                   _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// The order is fixed: respin first, then purchase, then hide the wheels and finish.
        /// Declined offers call back into this method, and the used flags make each offer happen at
        /// most once; when both are allowed, a declined respin leads to the purchase offer, and a
        /// declined purchase leads to finish.
        /// </summary>
        private async void ProcessWheelsResult()
        {
            if (_wheelsModel.CanRespin && !_isRespinUsed)
            {
                await ProcessRespinAsync();
                return;
            }

            if (_wheelsModel.CanPurchase && !_isPurchaseUsed)
            {
                await ProcessPurchaseAsync();
                return;
            }

            if (!_view.AreWheelsHidden)
            {
                await _view.HideWheelsAsync();
            }

            if (!IsControllerAlive)
            {
                return;
            }

            await ProcessFinishAsync();
        }

        /// <summary>
        /// The flag is set before the child runs, so whatever the outcome, no second respin offer
        /// follows.
        /// </summary>
        private async Task ProcessRespinAsync()
        {
            _isRespinUsed             = true;
            var respinControllerParams = new BigWinWheelsRespinControllerParams
            {
                View = _view,
                PrizesWon = _spinWinningPrizes
            };
            var respinTask = await _createControllerCommand.CreateAndAddControllerAsync<BigWinWheelsRespinController,
                                                                 BigWinWheelsRespinControllerParams,
                                                                 bool>(this, respinControllerParams);

            if (!IsControllerAlive || !respinTask.IsCompleted)
            {
                return;
            }

            // An accepted respin replaces the round: the total goes back to the start value,
            // prizes with items are reset on the wheels, and this round's winners are not added to
            // `_allWinningPrizes`.
            if (respinTask.Result)
            {
                _totalWin = _parameters.TotalWin;
                DispatchDivingEvent(new BigWinWheelsResetEvent(_spinWinningPrizes.Where(p => p.HasItem).ToArray()));
                var task = await RespinAsync();

                if (!IsControllerAlive || !task.IsCompleted)
                {
                    return;
                }
                UpdatePrizes();
                DispatchDivingEvent(new BigWinWheelsConfigureEvent(_allPrizes, false));
                // `restore: true` means that, if the wheels have been hidden, the restore
                // animation is used instead of the intro animation.
                await StartGameAsync(restore: true);
            }
            else
                ProcessWheelsResult();
        }

        /// <summary>
        /// Closes the current game on the server before the offer, which sets `_isCompleted` and
        /// replaces `_frame` with the completion frame; its `HasPurchaseFeature` decides whether
        /// the offer is made at all.
        /// </summary>
        private async Task ProcessPurchaseAsync()
        {
            _isPurchaseUsed = true;
            var gameResult    = await ProcessGameCompletionAsync();

            if (!IsControllerAlive || gameResult.IsCancelled)
            {
                return;
            }

            if (!_frame.HasPurchaseFeature)
            {
                // With both flags now set, this re-entry goes straight to hiding the wheels and
                // finishing.
                ProcessWheelsResult();
                return;
            }

            var purchaseControllerParams = new BigWinWheelsPurchaseControllerParams
            {
                View  = _view,
                Frame = _frame
            };

            var purchaseTask = await _createControllerCommand.CreateAndAddControllerAsync<BigWinWheelsPurchaseController,
                                                                    BigWinWheelsPurchaseControllerParams,
                                                                    bool>(this, purchaseControllerParams);

            if (!IsControllerAlive || !purchaseTask.IsCompleted)
            {
                return;
            }

            if (purchaseTask.Result)
            {
                // A bought replay opens a new game. `_isCompleted` is cleared so finish will close
                // it, the finished round's winners are kept in `_allWinningPrizes`, and
                // `_totalWin` is not reset, so amounts keep adding up.
                var spinTask = await ConnectAsync();

                if (!IsControllerAlive || !spinTask.IsCompleted)
                {
                    return;
                }

                _isCompleted = false;
                _allWinningPrizes.AddRange(_spinWinningPrizes);
               
                UpdatePrizes();
                DispatchDivingEvent(new BigWinWheelsConfigureEvent(_allPrizes, false));
                await StartGameAsync(restore: true);
            }
            else
            {
                ProcessWheelsResult();
            }
        }
        
        /// <summary>
        /// Closes the game unless it is already closed, then adds the final round's winners before
        /// the collection check.
        /// </summary>
        private async Task ProcessFinishAsync()
        {
            if (!_isCompleted)
            {
                var gameResult = await ProcessGameCompletionAsync();

                if (!IsControllerAlive || gameResult.IsCancelled)
                {
                    return;
                }
            }

            _allWinningPrizes.AddRange(_spinWinningPrizes);

            RewardModel achievementsReward     = null;
            bool isCollectionComplete = false;
            // With no uncollected items, `isCollectionComplete` stays `false` and no achievement
            // reward is looked up.
            var collectionItems       = _collectionItems.Where(i => !i.IsCollected).ToArray();

            if (!collectionItems.IsNullOrEmpty())
            {
                var itemWinnings = _allWinningPrizes.Where(p => p.HasItem && !p.IsLocked).Distinct();
                // Every uncollected item must appear among unlocked winning prizes from any round.
                // For example, uncollected A and B, with A won in a purchased round and B in the
                // final round, makes the collection complete.
                isCollectionComplete = collectionItems.All(i => itemWinnings.Any(w => w.Item == i));

                if (isCollectionComplete)
                {
                    // Takes the first achievement-type reward of the current frame, or `null` if
                    // there is none.
                    achievementsReward = _frame.Rewards.FirstOrDefault(r => r.Type == RewardType.Achievement);
                }
            }

            var finishControllerParams = new BigWinWheelsFinishControllerParams
            {
                View                = _view,
                TotalWin            = _totalWin,
                IsCollectionComplete = isCollectionComplete,
                AchievementReward   = achievementsReward,
                ItemsWon            =  _allWinningPrizes.Where(p => !p.IsLocked && p.HasItem).Select(p => p.Item).ToArray(),
                IsRestored          = _parameters.IsRestored,
                WinType             = _parameters.WinType
            };

            // The finish controller's result is not used; the controller completes only if it is
            // still alive afterwards.
            await _createControllerCommand.CreateAndAddControllerAsync<BigWinWheelsFinishController,
                                     BigWinWheelsFinishControllerParams,
                                     Unit>(this, finishControllerParams);

            if (IsControllerAlive)
            {
                Complete(new BigWinWheelsCompletedResult(this, _spinResult));
            }
        }

        /// <summary>
        /// Reports `Cancelled` when the controller stopped or the completion call did not complete;
        /// only a completed call sets `_isCompleted`.
        /// </summary>
        private async Task<IOperationResult> ProcessGameCompletionAsync()
        {
            var endTask = await EndAsync();

            if (!IsControllerAlive || !endTask.IsCompleted)
            {
                return OperationResult.Cancelled;
            }

            _isCompleted = true;
            return OperationResult.Completed;
        }

        /// <summary>
        /// Each child is added only if the controller is alive and its creation completed; if the
        /// spin controller is missing, the rewards controller is not created either.
        /// </summary>
        private async Task CreateMainControllersAsync()
        {
            var spinControllerParams = new BigWinWheelsSpinControllerParams { View = _view, Model = _wheelsModel };
            var spinControllerTask   = await _createControllerCommand.CreateControllerAsync<BigWinWheelsSpinController,
                                                                  BigWinWheelsSpinControllerParams>(spinControllerParams,
                                                                                                    cancellationToken: StopToken);

            if (!IsControllerAlive)
            {
                return;
            }

            if (!spinControllerTask.IsCompleted)
            {
                return;
            }

            AddController(spinControllerTask.Result);

            var rewardPanelsControllerParams = new BigWinWheelsRewardPanelsControllerParams
            {
                View            = _view,
                TotalWin        = _totalWin,
                CollectionPanel = _view.CollectionPanel,
                LeftItemsStack  = _view.CollectedItemsContainer
            };

            var rewardPanelsControllerTask = await _createControllerCommand.CreateControllerAsync<BigWinWheelsRewardsController,
                                                             BigWinWheelsRewardPanelsControllerParams>(rewardPanelsControllerParams,
                                                                                                       cancellationToken: StopToken);

            if (IsControllerAlive && rewardPanelsControllerTask.IsCompleted)
            {
                AddController(rewardPanelsControllerTask.Result);
            }
        }

        private void UpdatePrizes()
        {
            _allPrizes      = ProcessPrizes(_wheelsModel);
            // `First` throws when a wheel has no awarded sector, so each wheel's first random
            // field must put at least one reward on a sector.
            _spinWinningPrizes = _allPrizes.Select(a => a.First(p => p.IsAwarded)).ToArray(_allPrizes.Length);
        }

        /// <summary>
        /// Builds nine default prizes per wheel and then fills in the sectors named by reward
        /// positions. Sectors that no reward names keep their defaults.
        /// </summary>
        private SectorPrize[][] ProcessPrizes(BigWinWheelsModel model)
        {
            Log.Info("Gathering wheels prizes info...");

            var wheels = new SectorPrize[model.Wheels.Length][];

            for (var i = 0; i < wheels.Length; i++)
            {
                wheels[i]     = new SectorPrize[SectorsCount];
                for (var j = 0; j < SectorsCount; j++)
                {
                    wheels[i][j] = new SectorPrize();
                }
            }

            for (var wheelIndex = 0; wheelIndex < model.Wheels.Length; wheelIndex++)
            {
                var wheel = model.Wheels[wheelIndex];

                for (var fieldIndex = 0; fieldIndex < wheel.Fields.Length; fieldIndex++)
                {
                    // Only the first random key counts; for example, if key 2 is given and field 2
                    // has a reward at position 5, sector index 4 is marked awarded.
                    var isWheelWinning = fieldIndex == wheel.RandomFieldKeys[0];

                    foreach (var field in wheel.Fields[fieldIndex])
                    {
                        foreach (var reward in field.Rewards)
                        {
                            var sectorNum = reward.Position - 1;
                            var prize     = wheels[wheelIndex][sectorNum];
                            prize.Position  = sectorNum;
                            // A later field that also names this sector overwrites the awarded and
                            // locked flags; coin amounts, by contrast, add up across every reward
                            // that lands on the sector.
                            prize.IsAwarded = isWheelWinning;
                            // A wheel is locked when its index is not listed among the model's
                            // active wheel indexes.
                            prize.IsLocked  = Array.IndexOf(model.ActiveWheelIndexes, wheelIndex) < 0;

                            if (reward.Reward.Amount > 0 && reward.Reward.Type == RewardType.Coins)
                            {
                                prize.Amount += reward.Reward.Amount;
                            }

                            if (reward.Reward.ItemId > 0)
                            {
                                // An id that matches no collection item leaves `Item` null.
                                prize.Item = _collectionItems.FirstOrDefault(i => i.Id == reward.Reward.ItemId);
                            }
                        }
                    }

                    if (isWheelWinning)
                    {
                        var wheelPrize = Array.Find(wheels[wheelIndex], p => p.IsAwarded);
                        Log.Info($"Wheel {wheelIndex+1}: winning amount is {wheelPrize.Amount}" +
                                 $"{(wheelPrize.HasItem ? $", winning item is {wheelPrize.Item.Id} ({wheelPrize.Item.Name})" : string.Empty)}");
                    }
                }
            }

            return wheels;
        }

        /// <summary>
        /// Connect, respin and completion all go through `ProcessEventAsync`, so each successful
        /// call replaces the shared frame and spin result.
        /// </summary>
        private Task<OperationResult<SpinResultModel>> ConnectAsync() =>
            ProcessEventAsync(_ => _wheelsServiceApi.ConnectAsync(_));
        
        private Task<OperationResult<SpinResultModel>> RespinAsync() =>
           ProcessEventAsync(_ => _wheelsServiceApi.RespinAsync(_));

        private Task<OperationResult<SpinResultModel>> EndAsync() =>
            ProcessEventAsync(_ => _wheelsServiceApi.CompleteAsync(_));

        /// <summary>
        /// Runs the service call with `StopToken` and converts the data to a model. When the
        /// controller is gone or the call did not complete, it returns a result built without a
        /// value, and it does the same after reporting an invalid model to the error handler.
        /// </summary>
        private async Task<OperationResult<SpinResultModel>> ProcessEventAsync(Func<CancellationToken, Task<OperationResult<SpinResultDataModel>>> processTaskFunc)
        {
            var spinDataTask = await processTaskFunc(StopToken);

            if (!IsControllerAlive || !spinDataTask.IsCompleted)
            {
                return new OperationResult<SpinResultModel>();
            }

            var spinResult = SpinResultConverter.ToModel(spinDataTask.Result);

            if (!spinResult.IsValid)
            {
                _slotErrorHandler.HandleError(657, "Spin result model is invalid.");
                return new OperationResult<SpinResultModel>();
            }

            _frame = spinResult.Frames.GetFirstOfType<BigWinWheelsFrameModel>();
            _spinResult = spinResult;

            // The wheel model changes only when the new frame carries one; a frame without one
            // leaves the current wheels and prizes in place.
            if (_frame.HasGameModel)
            {
                _wheelsModel = _frame.BigWinGame;
            }

            return new OperationResult<SpinResultModel>(spinResult);
        }
    }
}
