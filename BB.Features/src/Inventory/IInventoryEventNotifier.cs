/*
 * Events for the inventory being opened and closed.
 */
namespace BB.Features.Inventory
{
    using System;

    public interface IInventoryEventNotifier
    {
        event Action Opened;
        
        event Action Closed;
    }
}
