/*
 * Builds the featured-dock icon Item for a player tournament. It turns an optional timer into an
 * end time and adds a time badge when that end time is known. It then adds any badge the badge
 * repository holds for the tournament, and sets the themed icon path. The repository key depends
 * on whether contests are enabled.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Settings;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentIconItemCreator : IPlayerTournamentIconItemCreator
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly ITournamentResourcePathResolver _tournamentResourcePathResolver;

        public PlayerTournamentIconItemCreator(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IPlayerTournamentSettings playerTournamentSettings, ITournamentResourcePathResolver tournamentResourcePathResolver)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _playerTournamentSettings = playerTournamentSettings;
            _tournamentResourcePathResolver = tournamentResourcePathResolver;
        }

        public Item CreateIconItem(int tournamentId, string contestRunId, long? timer, int? themeId = null)
        {
            // With contests enabled the repository key is the contest run id, otherwise the
            // tournament id as text.
            var id = _playerTournamentSettings.IsContestsEnabled ? contestRunId : tournamentId.ToString();

            var badges = new List<Badge>();
            // A missing timer becomes Time.UndefinedTime, which makes TryCreateTimeBadge add
            // nothing and leaves the item's EndTime undefined.
            var endTime = timer.HasValue ? ((long)timer).ToDateTime() : Time.UndefinedTime;
            if (TryCreateTimeBadge(endTime, out var timeBadge))
            {
                badges.Add(timeBadge);
            }

            // The repository badge is added only when it is not None, and always after any time
            // badge.
            var badgeType = _featuredDocksBadgeDataRepository.Get(ItemType.PlayerTournament, id).BadgeType;
            if (badgeType != CardInfo.BadgeType.None)
            {
                badges.Add(new Badge(badgeType));
            }

            var item = new Item(badges)
            {
                IsVisible = true,
                EndTime = endTime,
                ResourcePath = _tournamentResourcePathResolver.ResolveFeaturedDockIconPath(themeId ?? default)
            };
            return item;
        }

        /// <summary>
        /// Returns false only for an undefined end time. An end time later than now gives an
        /// ExpiredIn countdown badge, and one at or before now gives an Expired badge.
        /// </summary>
        private static bool TryCreateTimeBadge(DateTime endTime, out Badge badge)
        {
            badge = null;
            if (endTime == Time.UndefinedTime)
            {
                return false;
            }

            badge = endTime > Time.Now
                ? new TimeBadge(CardInfo.BadgeType.ExpiredIn, endTime)
                : new Badge(CardInfo.BadgeType.Expired);
            return true;
        }
    }
}
