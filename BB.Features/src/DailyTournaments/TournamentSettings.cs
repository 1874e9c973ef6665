/*
 * Reads tournament timing and round limits from dynamic config once, at construction; intervals
 * are configured in whole seconds and converted to TimeSpan.
 */
using System;
using DynamicConfig;

namespace BB.Features.DailyTournaments
{
    internal class TournamentSettings : ITournamentSettings
    {
        /// <summary>
        /// The city level count is fixed here, not read from config.
        /// </summary>
        private const int DefaultCityLevelsCount = 5;

        public TimeSpan UpdateInterval { get; }

        public TimeSpan ClosingTimeBuffer { get;  }

        public int InitialRounds { get; }

        public int FreeEliteRounds { get; }

        public int CityLevelsCount { get; }

        public TournamentSettings(IDynamicConfig config)
        {
            UpdateInterval = TimeSpan.FromSeconds(config.Get<int>("tournaments:update_interval_seconds"));
            ClosingTimeBuffer = TimeSpan.FromSeconds(config.Get<int>("tournaments:closing_time_buffer_seconds"));
            InitialRounds = config.Get<int>("tournaments:initial_rounds");
            FreeEliteRounds = config.Get<int>("tournaments:free_elite_rounds");
            CityLevelsCount = DefaultCityLevelsCount;
        }
    }
}
