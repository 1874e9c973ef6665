/*
 * Charges a session collection item by an amount and raises Added with that item; if the session
 * has no item with the given id, nothing changes and no event fires.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Utils;
using BB.Features.Models.Collections;

namespace BB.Features.User.Inventory.Collections
{
    public class CollectionUpdateProcessor : ICollectionsEventProducer, ICollectionsEventDispatcher
    {
        private readonly GameSession _gameSession;

        public event Action<CollectionItem> Added = _ => { };

        public CollectionUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Give(int id, long amount)
        {
            if (_gameSession.TryGetCollectionItem(id, out var item))
            {
                // Charge runs before Added, so listeners see the item already updated.
                item.Charge(amount);
                Added(item);
            }
        }
    }
}
