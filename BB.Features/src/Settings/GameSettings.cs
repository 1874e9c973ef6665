/*
 * Reads game tournament and slot settings from the dynamic config once, at construction, and
 * exposes them as fixed values.
 */
using System.Collections.Generic;
using Core.Utils;
using DynamicConfig;
using System.Linq;

namespace BB.Features.Settings
{
    internal class GameSettings : IGameSettings
    {
        private readonly bool _isTournamentEnabled;
        private readonly int _dailyTournamentCityId;
        private readonly int _highstakesTournamentCityId;
        private readonly int[] _availableSlotIds;
        public GameSettings(IDynamicConfig dynamicConfig)
        {
            // A missing daily-tournament flag leaves tournaments disabled.
            if (!dynamicConfig.TryGet("game:is_daily_tournament_enabled", out _isTournamentEnabled))
                _isTournamentEnabled = false;

            _dailyTournamentCityId = dynamicConfig.Get<int>("game:daily_tournament_city_id");
            _highstakesTournamentCityId = dynamicConfig.Get<int>("game:highstakes_tournament_city_id");
            
            // Cast<int> unboxes each list entry, so every entry must be a boxed int or the
            // constructor throws. A missing key gives an empty array.
            _availableSlotIds =
                dynamicConfig.TryGet("temporary:available_slots_ids",
                    out List<object> ids)
                    ? ids.Cast<int>().ToArray()
                    : Array<int>.Empty;
        }

        public bool IsTournamentEnabled => _isTournamentEnabled;
        public int DailyTournamentCityId => _dailyTournamentCityId;
        public int HighstakesTournamentCityId => _highstakesTournamentCityId;
        /// <summary>
        /// The same array instance is returned on every call.
        /// </summary>
        public int[] AvailableSlotIds => _availableSlotIds;
    }
}
