/*
 * Copies the moderator user ids from each check-updates response into the game session as a set.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;

namespace BB.Features.Chat
{
    internal class ChatUpdateProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly GameSession _gameSession;

        public ChatUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Process(CheckUpdatesResponse response)
        {
            // A missing list keeps the previous set, while an empty list replaces it with an empty
            // set. Duplicate ids collapse into one entry.
            var moderators = response.moderatorList?.userIDs;
            if (moderators != null)
                _gameSession.Moderators = new System.Collections.Generic.HashSet<string>(moderators);
        }
    }
}
