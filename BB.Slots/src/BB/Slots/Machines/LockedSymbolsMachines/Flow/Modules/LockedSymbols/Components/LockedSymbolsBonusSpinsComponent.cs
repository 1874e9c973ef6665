/*
 * Tracks symbol positions that get locked during bonus spins and drives their pinning on the
 * active apparatus. Positions reported in each LockedSymbolsData are compared with the list
 * already tracked. UpdateStoppedReels passes the untracked ones to the locked cells repository and
 * all of them to the locked symbols unit. AnimateAsync plays a transform animation on the
 * untracked ones, records them and pins them, and RestoreAsync runs AnimateAsync once per
 * instance. When the bonus spins ended event fires between OnStart and OnStop, Cleanup unpins the
 * tracked positions and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Data;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Components;

internal class LockedSymbolsBonusSpinsComponent : FrameworkSlotComponentBase, ILockedSymbolsExecutor
{
    /// <summary>
    /// Used both as the custom sound key and as the animation name of the transform.
    /// </summary>
    private const string LOCKED_TRANSFORM = "locked_transform";

    private readonly MachineEventsAggregator _eventsAggregator;
    private readonly IApparatusManager       _apparatusManager;
    private readonly ILockedCellsRepository  _lockedCellsRepository;
    private readonly IMachineSoundModel      _soundModel;

    private readonly List<LockedPositionModel> _lockedPositions;
    /// <summary>
    /// Set on the first restore that finds apparatus settings and never cleared in this class, so
    /// later restores return at once.
    /// </summary>
    private          bool                      _recovered;

    public LockedSymbolsBonusSpinsComponent(
        MachineEventsAggregator eventsAggregator,
        IApparatusManager      apparatusManager,
        ILockedCellsRepository lockedCellsRepository,
        IMachineSoundModel     soundModel
    )
    {
        _eventsAggregator     = eventsAggregator;
        _apparatusManager     = apparatusManager;
        _lockedCellsRepository = lockedCellsRepository;
        _soundModel           = soundModel;

        _lockedPositions = new List<LockedPositionModel>();
    }

    protected override void OnStart()
    {
        _eventsAggregator.BonusSpinsEnded.Subscribe(Cleanup);
    }

    protected override void OnStop()
    {
        _eventsAggregator.BonusSpinsEnded.Unsubscribe(Cleanup);
    }

    public void UpdateStoppedReels(LockedSymbolsData symbolsData, IReadOnlyList<int> reelStopIndexes, IApparatus apparatus)
    {
        // Without settings, or with no locked positions, nothing is written to the repository or
        // the unit.
        if (!apparatus.HasSettings() || symbolsData.LockedPositions.Length == 0)
        {
            return;
        }

        var unit         = apparatus.GetLockedSymbolsUnit();
        var newMap       = symbolsData.LockedPositions.ToMap(apparatus);
        // Except drops positions already tracked and also duplicates: with reported A, B, C and
        // tracked A it yields B and C, and these are the cells stored in the repository.
        var existingMap  = symbolsData.LockedPositions.Except(_lockedPositions).ToArray().ToMap(apparatus);

        _lockedCellsRepository.SetLockedCells(existingMap);
        // The unit gets the map of every reported position, tracked or not.
        unit.UpdateStoppedReels(newMap);
    }

    public async Task AnimateAsync(LockedSymbolsData symbolsData, IApparatus apparatus, CancellationToken token)
    {
        if (!apparatus.HasSettings())
        {
            return;
        }

        // Only positions not yet tracked are animated; if all are tracked, the method returns
        // without sound or animation.
        var positions = symbolsData.LockedPositions.Except(_lockedPositions).ToArray();

        if (positions.Length == 0)
        {
            return;
        }

        // Positions are recorded before the await, so later calls skip them whatever the
        // animation's outcome.
        _lockedPositions.AddRange(positions);

        var newMap = positions.ToMap(apparatus);
        _soundModel.GetCustomSound(LOCKED_TRANSFORM).Play(true);
        await CollectTransformAnimationAsync(newMap, apparatus, token);

        // A cancelled token skips pinning.
        if (token.IsCancellationRequested)
        {
            return;
        }

        foreach (var cell in newMap)
        {
            var unit = apparatus.GetLockedSymbolsUnit();
            unit.PinSymbol(cell.Reel, cell.Row);
        }
    }

    public async Task RestoreAsync(LockedSymbolsData symbolsData, IApparatus apparatus, CancellationToken token)
    {
        if (!apparatus.HasSettings() || _recovered)
        {
            return;
        }

        _recovered = true;

        await AnimateAsync(symbolsData, apparatus, token);
    }

    /// <summary>
    /// Builds one animation entry per cell, each named LOCKED_TRANSFORM, and plays them as a single
    /// batch.
    /// </summary>
    private static Task CollectTransformAnimationAsync(IReadOnlyList<LockedCellModel> cells, IApparatus apparatus, CancellationToken token)
    {
        var animationInfo = new SymbolAnimationInfo[cells.Count];

        for (int i = 0; i < cells.Count; i++)
        {
            animationInfo[i] = new SymbolAnimationInfo(cells[i].Reel, cells[i].Row, true, false, LOCKED_TRANSFORM);
        }

        var animationBatch = new ReelsAnimationBatch(animationInfo, false, false, null);
        return PlayAnimationAsync(apparatus, apparatus.GetAnimationUnit(), animationBatch, token);
    }

    private static async Task PlayAnimationAsync(IApparatus apparatus, IAnimationUnit animationUnit, ReelsAnimationBatch batch,
            CancellationToken token)
    {
        // Starts the batch through the apparatus scheduler and waits for it; the batch is stopped
        // afterwards unless the token was cancelled.
        await apparatus.Scheduler.ScheduleTaskFuncAsync(_ => animationUnit.StartAnimationAsync(batch, token), token);

        if (!token.IsCancellationRequested)
        {
            animationUnit.StopAnimation(batch);
        }
    }

    private void Cleanup()
    {
        // Works on a copy of the tracked list.
        var lockedPositions = new List<LockedPositionModel>(_lockedPositions);

        // With no active apparatus nothing is unpinned, but the tracked list is still emptied
        // below.
        if (_apparatusManager.IsApparatusActive)
        {
            var apparatus = _apparatusManager.ActiveApparatus;
            var unit      = apparatus.GetLockedSymbolsUnit();

            foreach (var cell in lockedPositions.ToMap(apparatus))
            {
                unit.UnpinSymbol(cell.Reel, cell.Row);
            }

            unit.Clear();
        }

        _lockedPositions.Clear();
    }
}
