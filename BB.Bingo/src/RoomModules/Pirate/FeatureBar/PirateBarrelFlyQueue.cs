/*
 * Holds completed barrels in batches, one per Add call, and releases them to fly out in order with
 * staggered timing. Each barrel's caller gets a task from WaitForFlyOutAsync that completes when
 * that barrel's turn comes. A batch starts only when it heads the queue and all its barrels have
 * been requested. It is removed after all their delays end, and then the next batch follows if it
 * is fully requested too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Pirate.FeatureBar
{
  internal class PirateBarrelFlyQueue : IPirateBarrelFlyQueue
  {
    private readonly IPirateInfoProvider _pirateInfoProvider;
    private readonly List<FlyQueueItem[]> _barrelsList = new List<FlyQueueItem[]>();

    public PirateBarrelFlyQueue(IPirateInfoProvider pirateInfoProvider)
    {
      _pirateInfoProvider = pirateInfoProvider;
    }

    public void Add(PirateCompletedBarrelsModel model)
    {
      // Flattens every card's completed barrels into one batch, in card order and then barrel
      // order.
      _barrelsList.Add(model.cardBarrels.SelectMany(s => s.completedBarrels).Select(s => new FlyQueueItem(s)).ToArray());
    }

    public Task WaitForFlyOutAsync(PirateCardCompletedBarrelModel barrelModel, IPirateBarrelCardProgressView barrelView, IFramePulse framePulse, CancellationToken cancellationToken)
    {
      // First throws if the barrel was never added or its batch was already removed.
      var completedBarrelsItems = _barrelsList.First(arr => arr.Any(item => item.Model == barrelModel));
      var barrelFlyQueueItem = completedBarrelsItems.First(f => f.Model == barrelModel);
      barrelFlyQueueItem.IsWaitRequested = true;
      // Requests on later batches only set the flag; the loop picks them up once earlier batches
      // are removed.
      if (_barrelsList.IndexOf(completedBarrelsItems) == 0)
      {
        OnFirstBarrelsBunchWaitRequested(barrelView, framePulse, cancellationToken);
      }
      
      return barrelFlyQueueItem.WaitForFlyOutCompletionSource.Task;
    }

    private async void OnFirstBarrelsBunchWaitRequested(IPirateBarrelCardProgressView barrelView, IFramePulse framePulse, CancellationToken cancellationToken)
    {
      // Exits when the head batch still has an unrequested barrel; the next request on that batch
      // restarts the loop.
      while (!cancellationToken.IsCancellationRequested && _barrelsList.Any() && _barrelsList.First().All(a => a.IsWaitRequested))
      {
        var barrelsBunch = _barrelsList.First();

        var barrelFlyQueueItems = new List<Task>(barrelsBunch.Length);
        for (var i = 0; i < barrelsBunch.Length; i++)
        {
          barrelFlyQueueItems.Add(WaitForFlyOutAsync(barrelView, barrelsBunch, i, framePulse, cancellationToken));
        }
        await Task.WhenAll(barrelFlyQueueItems);

        _barrelsList.Remove(barrelsBunch);
      }
    }

    private async Task WaitForFlyOutAsync(IPirateBarrelCardProgressView barrelView, FlyQueueItem[] completedBarrelsItems, int index, IFramePulse framePulse, CancellationToken cancellationToken)
    {
      var hasSpecialBarrels = completedBarrelsItems.Any(a => a.Model.type.In(PirateBarrelType.Fake, PirateBarrelType.Super));
      var isCurrentSuper = completedBarrelsItems[index].Model.type.In(PirateBarrelType.Fake, PirateBarrelType.Super);

      var config = _pirateInfoProvider.GeneralConfig;
      // Example: with a 100 ms shift, the barrel at index 2 waits 200 ms, plus the preparation
      // delta if the batch holds a Fake or Super barrel and this one is neither.
      var delayTimeMs = index * config.PowerUpDaubedBarrelFlyOutShiftMs + (hasSpecialBarrels && !isCurrentSuper ? barrelView.SuperBarrelPreparationDeltaMs : 0f);

      // The caller's task is released after the start delay; the trailing waits only keep the
      // batch at the head of the queue longer.
      await new Core.Utils.Flow(cancellationToken)
        .WithTask(() => MonosyneTimer.WaitSafeAsync(delayTimeMs, framePulse, cancellationToken))
        .WithVoid(() => { completedBarrelsItems[index].WaitForFlyOutCompletionSource.TrySetResult(Unit.Nothing); })
        .WithTask(() => MonosyneTimer.WaitSafeAsync(config.PowerUpDaubedBarrelFlyOutShiftMs, framePulse, cancellationToken))
        .WithTask(() => isCurrentSuper ? MonosyneTimer.WaitSafeAsync(barrelView.SuperBarrelPreparationDeltaMs, framePulse, cancellationToken) : Task.CompletedTask)
        .Run();
    }

    private sealed class FlyQueueItem
    {
      public readonly PirateCardCompletedBarrelModel Model;
      public readonly TaskCompletionSource<Unit> WaitForFlyOutCompletionSource = new TaskCompletionSource<Unit>();
      public bool IsWaitRequested;
      
      public FlyQueueItem(PirateCardCompletedBarrelModel model)
      {
        Model = model;
      }
    }
  }
}
