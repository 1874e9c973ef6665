/*
 * Adds a reward's amount to the session's daily bonus credits, dispatches the updated daily bonus
 * model, then raises Changed with the new daily credit total.
 */
using System;
using BB.Features.Communication;
using BB.Features.DailyBonus;
using BB.Features.Models.Rewards;

namespace BB.Features.User.Inventory.Credits
{
    internal class DailyCreditsUpdateProcessor : IDailyCreditsEventDispatcher, IDailyCreditsEventProducer
    {
        private readonly GameSession _gameSession;
        private readonly IDailyBonusEventDispatcher _bonusEventDispatcher;
        
        public event Action<long> Changed = _ => { };

        public DailyCreditsUpdateProcessor(GameSession gameSession, IDailyBonusEventDispatcher bonusEventDispatcher)
        {
            _gameSession = gameSession;
            _bonusEventDispatcher = bonusEventDispatcher;
        }

        public void Give(RewardModel reward)
        {
            _gameSession.DailyBonus.Credits += reward.Amount;
            // Dispatch happens before Changed, so bonus listeners see the new total before credit
            // listeners do; a zero amount still dispatches and raises Changed.
            _bonusEventDispatcher.Dispatch(_gameSession.DailyBonus);

            Changed(_gameSession.DailyBonus.Credits);
        }
    }
}
