/*
 * Gives a long amount of a collection item by int id. The producer's Added event carries a
 * CollectionItem.
 */
using BB.Features.Models.Collections;

namespace BB.Features.User.Inventory.Collections
{
    public interface ICollectionsEventDispatcher
    {
        void Give(int id, long amount);
    }

    public interface ICollectionsEventProducer
    {
        #region Public Events

        event System.Action<CollectionItem> Added;

        #endregion
    }
}
