/*
 * Grants an emoticon by adding its id to the session's owned smiley set before raising Added, so
 * listeners recompute state against the updated set.
 */
using BB.Features.Communication;

namespace BB.Features.Chat.Emoticons
{
    public class EmoticonsUpdateProcessor : IEmoticonsEventProducer, IEmoticonsEventDispatcher
    {
        private readonly GameSession _gameSession;
        public event System.Action<int> Added = a => { };

        public EmoticonsUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }
        
        
        public void Give(int id)
        {
            _gameSession.GameInfo.Smilies.Add(id);
            Added.Invoke(id);
        }
    }
}
