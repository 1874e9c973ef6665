/*
 * Raises the inventory's opened and closed signals.
 */
namespace BB.Features.Inventory
{
    public interface IInventoryEventDispatcher
    {
        void RaiseOpened();
        
        void RaiseClosed();
    }
}
