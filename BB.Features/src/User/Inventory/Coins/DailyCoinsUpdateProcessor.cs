/*
 * Adds daily-bonus coins to the session and raises Changed with the new daily total rather than
 * with the amount given.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.User.Inventory.Coins
{
    internal class DailyCoinsUpdateProcessor : IDailyCoinsEventDispatcher, IDailyCoinsEventProducer
    {
        private readonly GameSession _gameSession;

        public event Action<long> Changed = (a) => { };

        public DailyCoinsUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Give(long amount)
        {
            _gameSession.DailyBonus.Coins += amount;

            Changed(_gameSession.DailyBonus.Coins);
        }
    }
}
