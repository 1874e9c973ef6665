/*
 * Records a newly earned achievement in the session's achievement collection, keyed by its ID and
 * stamped with the current time. It then passes the new entry to Added subscribers.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.User.Inventory.Achievements
{
    public class AchievementsUpdateProcessor : IAchievementEventProducer, IAchievementEventDispatcher
    {
        private readonly GameSession _gameSession;

        /// <summary>
        /// Starts with an empty handler so Give can raise it without a null check.
        /// </summary>
        public event Action<Achievement> Added = (a) => { };

        public AchievementsUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Give(int id)
        {
            var achievement = new Achievement
            {
                Id = id,
                CollecteDate = Time.Now
            };

            _gameSession.GameInfo.Achievements[id] = achievement;

            Added(achievement);
        }
    }
}
