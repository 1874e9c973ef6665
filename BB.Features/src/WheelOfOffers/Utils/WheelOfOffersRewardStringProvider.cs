/*
 * Builds the player-facing description of a won reward. It combines comma-separated amounts with
 * texts from WooConst, a city name looked up from ItemId, durations formatted from seconds, or a
 * collection item name found by searching every collection in the session. Unknown types, and
 * collection rewards whose item is not found, give an empty string.
 */
using System;
using System.Linq;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.MonosyneExt;
using XLog;

namespace BB.Features.WheelOfOffers.Utils
{
    public class WheelOfOffersRewardStringProvider
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(WheelOfOffersRewardStringProvider));

        private readonly ICitiesRepository _citiesRepository;
        private readonly GameSession _gameSession;

        public WheelOfOffersRewardStringProvider(ICitiesRepository citiesRepository, GameSession gameSession)
        {
            _citiesRepository = citiesRepository;
            _gameSession = gameSession;
        }

        public string GetRewardName(RewardModel winner)
        {
            var description = string.Empty;
            // ItemId is tried as a city id for every reward type. Ids of zero or less skip the
            // lookup, and an unknown city gives null, which interpolates as an empty name.
            var city = winner.ItemId > 0
                ? _citiesRepository.Get(winner.ItemId)?.Name
                : string.Empty; // Some Rewards.ItemId's may  be -1

            switch (winner.Type)
            {
                case RewardType.Xp:
                case RewardType.Coins:
                case RewardType.Credits:
                    description = $"{winner.Amount.ToCommaSeparatedString()} {WooConst.PopupRewardNames[winner.Type]}";
                    break;
                case RewardType.Powerups:
                    description = $"{winner.Amount.ToCommaSeparatedString()} {WooConst.PopupPowerUpsTexts[(PowerUpType) winner.ItemId]} {WooConst.PopupRewardNames[winner.Type]}";
                    break;
                case RewardType.BingoRound:
                    // For example, Amount 3 appends s to the reward name, while Amount 1 does not.
                    var isPlural = winner.Amount > 1;
                    description = $"{winner.Amount.ToCommaSeparatedString()} {WooConst.PopupRewardNames[winner.Type]}{(isPlural ? "s" : "")} in {city}";
                    break;
                case RewardType.RoomPoints:
                    description = $"{winner.Amount.ToCommaSeparatedString()} {WooConst.PopupRewardNames[winner.Type]} in {city}";
                    break;
                case RewardType.BoostDaubAlert:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDoubleXp:
                    // A positive SecondsPurchased takes priority over Amount as the duration in
                    // seconds; null Options falls back to Amount.
                    var timeSpan = FormatRewardTime(winner.Options?.SecondsPurchased > 0 ? winner.Options.SecondsPurchased : winner.Amount);
                    description = $"{timeSpan} of {WooConst.PopupRewardNames[winner.Type]}";

                    if (!string.IsNullOrEmpty(city))
                        description = $"{timeSpan} of {WooConst.PopupRewardNames[winner.Type]} in {city}";

                    break;
                case RewardType.Collection:
                case RewardType.DynamicCollection:
                    // Takes the first item with a matching id across all city collections; if none
                    // matches, the description stays empty.
                    var collectionItem = _gameSession
                        .Collections
                        .SelectMany(p => p.Value.Items)
                        .FirstOrDefault(p => p.Id == winner.ItemId);

                    if (collectionItem != null)
                        description = collectionItem.Name;

                    break;
                default:
                    Log.Warn($"Provider doesn't contain description for reward type {winner.Type}. Using default value '{description}'.");
                    break;
            }

            return description;
        }

        private static string FormatRewardTime(long time)
        {
            // Zero or negative durations show as "0 Second".
            if (time <= 0L)
                return $"{0} Second";

            SplitTime(time, out var days, out var hours, out var minutes, out var seconds);

            // At most two units are shown: the largest nonzero unit and the one just below it.
            // Lower units are dropped, so 1 day, 0 hours and 30 minutes shows as "1 Day".
            if (days > 0)
                return FormatComplexTimePart(days, "Day", hours, "Hour");

            if (hours > 0)
                return FormatComplexTimePart(hours, "Hour", minutes, "Minute");

            if (minutes > 0)
                return FormatComplexTimePart(minutes, "Minute", seconds, "Second");

            return FormatTimePart(seconds, "Second");
        }

        /// <summary>
        /// Splits the seconds into days, hours, minutes and seconds, then folds short round values
        /// into one smaller unit.
        /// </summary>
        private static void SplitTime(long time, out int days, out int hours, out int minutes, out int seconds)
        {
            var timeSpan = TimeSpan.FromSeconds(time);

            days = timeSpan.Days;
            hours = timeSpan.Hours;
            minutes = timeSpan.Minutes;
            seconds = timeSpan.Seconds;

            // With no days and no seconds, totalHours holds total minutes. For example, 5400
            // seconds is 1 h 30 min, which becomes 90 minutes and "90 Minutes". 7200 seconds gives
            // 120, which is above 90, so it stays "2 Hours".
            if (seconds == 0 && days == 0)
            {
                var totalHours = hours * 60 + minutes;
                if (totalHours <= 90)
                {
                    minutes = totalHours;
                    hours = 0;
                }
            }
            else if (seconds == 0 && minutes == 0)
            {
                // With no minutes and no seconds, up to 48 total hours become hours only. For
                // example, 172800 seconds becomes "48 Hours", while 3 days stays "3 Days".
                var totalDays = days * 24 + hours;
                if (totalDays <= 48)
                {
                    hours = totalDays;
                    days = 0;
                }
            }
        }

        private static string FormatComplexTimePart(int majorCount, string majorDescr, int minorCount, string minorDescr)
        {
            var formattedString = FormatTimePart(majorCount, majorDescr);

            if (minorCount > 0)
                formattedString += $" {FormatTimePart(minorCount, minorDescr)}";

            return formattedString;
        }

        /// <summary>
        /// Adds s for counts above 1, as in "1 Hour" and "2 Hours".
        /// </summary>
        private static string FormatTimePart(int count, string descr) => $"{count} {descr}{(count > 1 ? "s" : "")}";
    }
}
