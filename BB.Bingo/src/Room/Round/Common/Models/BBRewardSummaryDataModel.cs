/*
 * Holds the data a round summary shows about chests, turn-ins, tournaments, city progress, level
 * reach and city modules, plus a fixed record of a finished bingo round's modifiers and counts.
 * GetEventsGroup turns the blitz events in CityModules into one SelectedCityEventsGroup per
 * non-empty key.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using System.Collections.Generic;
    using BB.Features.City;
    using BB.Features.Communication.Authentication.Dto;
    using BB.Features.Communication.EndRound.Dto;
    using BB.Features.Communication.EndRound.Model;
    using BB.Features.City.Models;
    using BB.Features.CityEvents;
    using BB.Features.Models.Rewards;
    using BB.Utils;

    public class BBRewardSummaryDataModel
    {
        public ChestModel[] ChestsModel;
        public int PlayerTurnInLevel;

        public TournamentsModel Tournaments;

        public Dictionary<int, CityProgressModel> CityProgresses;

        public ReachLevelInfo ReachLevelInfo;
        public CityModuleDto CityModules;

        /// <summary>
        /// Yields lazily, so nothing is read until the caller enumerates; a null CityModules or
        /// empty blitz_events yields nothing.
        /// </summary>
        public IEnumerable<SelectedCityEventsGroup> GetEventsGroup()
        {
            if (CityModules == null || CityModules.blitz_events.IsNullOrEmpty())
                yield break;

            foreach (var pair in CityModules.blitz_events)
            {
                var blitzEvents = pair.Value;

                if (!blitzEvents.Any())
                    continue;

                var eventsGroup = new SelectedCityEventsGroup();
                // The string key is parsed as the group number, so a non-numeric key makes
                // int.Parse throw during enumeration; a key of "3" fills Group[3].
                eventsGroup.Group[int.Parse(pair.Key)] = blitzEvents;
                yield return eventsGroup;
            }
        }
    }

    /// <summary>
    /// All values are set once in the constructor and are read-only afterwards.
    /// </summary>
    public class BingoRoundInfo
        {
            public readonly bool DoubleXpModActive;
            public readonly bool DoublePayoutModActive;
            public readonly bool IsHasLevelUp;
            public readonly int CardCount;
            public readonly int DaubsCollected;

            public BingoRoundInfo(bool doubleXpModActive, bool doublePayoutModActive, bool isHasLevelUp, int cardCount, int daubsCollected)
            {
                DoubleXpModActive = doubleXpModActive;
                DoublePayoutModActive = doublePayoutModActive;
                IsHasLevelUp = isHasLevelUp;
                CardCount = cardCount;
                DaubsCollected = daubsCollected;
            }
        }
}
