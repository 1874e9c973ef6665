/*
 * Reports level changes to campaign metrics, starting from the session's level at construction. It
 * reports only when the level really differs from the last one seen. The handler is attached in
 * the constructor and removed in Dispose.
 */
using System;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using JetBrains.Annotations;

namespace BB.Features.Analytics.Campaign
{
    [UsedImplicitly]
    class CampaignMetricsLogger : IAuthScopeInitializer, IDisposable
    {
        private readonly IBingoCampaignMetrics _bingoCampaignMetrics;
        private readonly IExperienceEventProducer _experienceEventProducer;

        /// <summary>
        /// Seeded from the user inventory, so an event that repeats the starting level is not
        /// reported.
        /// </summary>
        private long _currentLevel;

        public CampaignMetricsLogger(IBingoCampaignMetrics bingoCampaignMetrics,
            IExperienceEventProducer experienceEventProducer, GameSession gameSession)
        {
            _bingoCampaignMetrics = bingoCampaignMetrics;
            _experienceEventProducer = experienceEventProducer;
            _currentLevel = gameSession.UserInventory.LevelInfo.Level;

            _experienceEventProducer.LevelChanged += OnLevelChanged;
        }

        public void Dispose()
        {
            _experienceEventProducer.LevelChanged -= OnLevelChanged;
        }

        private void OnLevelChanged(LevelInfoModel levelInfoModel)
        {
            long newLevel = levelInfoModel.Level;
            // With a current level of 4, the events 4, 5, 5 report only 5.
            if (_currentLevel != newLevel)
            {
                _currentLevel = newLevel;
                // The level is narrowed from long to int here.
                _bingoCampaignMetrics.LogLevelUp((int) newLevel);
            }
        }
    }
}
