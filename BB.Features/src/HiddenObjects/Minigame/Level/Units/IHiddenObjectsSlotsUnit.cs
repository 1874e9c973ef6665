/*
 * Manages a level's item slots. After asynchronous initialization in a view context, it opens
 * active slots, locks an active item by id or at random, and reopens a slot with the next item.
 * SlotActivated and AllSlotsCollected report what happened.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Core;
    using BB.Controllers;

    internal interface IHiddenObjectsSlotsUnit
    {
        event Action<int> SlotActivated;

        event Action AllSlotsCollected;

        int[] NotDisplayedItems { get; }

        Task<IOperationResult> InitializeAsync(IViewContext viewContext, CancellationToken token);

        Task OpenActiveSlotsAsync();

        bool TryLockActiveItem(int itemId);

        bool TryLockRandomActiveItem(out int itemId);

        Task ReopenSlotWithNextItemAsync(int itemId, CancellationToken token);
    }
}
