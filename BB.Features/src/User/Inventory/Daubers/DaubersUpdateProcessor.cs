/*
 * Records a dauber id in the session's game info and then raises Added with that id, so listeners
 * run after the collection already holds it.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.User.Inventory.Daubers
{
    public class DaubersUpdateProcessor : IDaubersEventProducer, IDaubersEventDispatcher
    {
        private readonly GameSession _gameSession;

        public event Action<int> Added = _ => { };

        public DaubersUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Give(int id)
        {
            _gameSession.GameInfo.Daubers.Add(id);
            
            Added(id);
        }
    }
}
