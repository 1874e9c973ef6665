/*
 * Records a frame id in the session's game info and then raises Added with that id, so listeners
 * see the frame already present.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.User.Inventory.Frames
{
    public class FramesUpdateProcessor : IFramesEventDispatcher, IFramesEventProducer
    {
        private readonly GameSession _gameSession;
        public event Action<int> Added = _ => { };

        public FramesUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Give(int id)
        {
            _gameSession.GameInfo.Frames.Add(id);
            
            Added(id);
        }
    }
}
