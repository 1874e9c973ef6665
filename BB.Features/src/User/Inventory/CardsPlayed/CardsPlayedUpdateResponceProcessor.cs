/*
 * Copies the played-card count from an update response into the session.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;

namespace BB.Features.User.Inventory.CardsPlayed
{
    internal class CardsPlayedUpdateResponceProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly GameSession _gameSession;

        public CardsPlayedUpdateResponceProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Process(CheckUpdatesResponse response)
        {
            // A response value of 0 or less leaves the stored count as it was, so a zero in the
            // response never resets it.
            if (response.cards_played > 0)
            {
                _gameSession.GameInfo.CardsPlayed = response.cards_played;
            }
        }
    }
}
