/*
 * Collects badges for a featured-dock item through chained With calls, and Build then produces the
 * Item. Each With method checks its own condition and either appends one badge or leaves the list
 * unchanged, then returns the builder so the calls can chain. Badges keep the order in which they
 * were added. The list is never cleared, so reusing one builder carries earlier badges into the
 * next Build.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.SpecialEvents.Infrastructure;
using System;
using System.Collections.Generic;

namespace BB.Features.SpecialEvents.Common
{
    internal class SpecialEventsFeaturedDocksItemBuilder : ISpecialEventsFeaturedDocksItemBuilder
    {
        private readonly ISpecialEventsResourcesPathResolver _pathResolver;

        private readonly List<Badge> _badges;

        public SpecialEventsFeaturedDocksItemBuilder(ISpecialEventsResourcesPathResolver pathResolver)
        {
            _pathResolver = pathResolver;
            _badges = new List<Badge>();
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithBadge(CardInfo.BadgeType badgeType)
        {
            if (badgeType == CardInfo.BadgeType.Undefined)
            {
                return this;
            }

            _badges.Add(new Badge(badgeType));

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithTimerBadge(DateTime endTime)
        {
            // An undefined end time adds nothing; an end time later than now adds a countdown
            // ExpiredIn badge, and any other time adds a plain Expired badge.
            if (endTime == Time.UndefinedTime)
            {
                return this;
            }

            _badges.Add(endTime > Time.Now
                ? new TimeBadge(CardInfo.BadgeType.ExpiredIn, endTime)
                : new Badge(CardInfo.BadgeType.Expired));

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithCounterBadge(int? counter)
        {
            // A lifted comparison, so null, zero and negative counts add nothing; for example, 3
            // adds a NewCounter badge with amount 3.
            if (counter > 0)
            {
                _badges.Add(new AmountBadge(CardInfo.BadgeType.NewCounter, counter.Value));
            }

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithAvailableItemBadge(int? additionalItemType, DateTime endTime)
        {
            // Both conditions must hold: a null or non-positive item type compares false, and an
            // end time already past suppresses the badge.
            if (additionalItemType > 0 && endTime > Time.Now)
            {
                _badges.Add(new AvailableItemBadge(CardInfo.BadgeType.NewItemAvailable, additionalItemType.Value));
            }

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithLevelAvailableBadge(bool isLevelAvailable)
        {
            // Unconditional, so a badge carrying the flag is added whether or not the level is
            // available.
            _badges.Add(new LevelAvailableBadge(CardInfo.BadgeType.LevelAvailable, isLevelAvailable));

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithCurrentMissionBadge(int? currentMission)
        {
            if (currentMission != null)
            {
                _badges.Add(new CurrentMissionBadge(CardInfo.BadgeType.CurrentMission, currentMission.Value));
            }

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithProgressBarBadge(int? progressBar, CardInfo.BadgeState badgeState)
        {
            // Zero is accepted as a progress value, while null and negative values add nothing.
            if (progressBar >= 0)
            {
                _badges.Add(new ProgressBarBadge(CardInfo.BadgeType.ProgressBar, progressBar.Value, badgeState));
            }

            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithDataBadge<TData>(TData model)
            where TData : class
        {
            if (model != null)
            {
                _badges.Add(new DataBadge<TData>(CardInfo.BadgeType.Data, model));
            }

            return this;
        }

        public Item Build(DateTime endTime, string resourcePath, int subTypeId = 0)
        {
            // IsVisible is always set to true, and the icon wrapper path is fetched from the
            // resolver at build time.
            return new Item(_badges)
            {
                IsVisible = true,
                IconWrapperResourcePath = _pathResolver.GetFeaturedDockIconWrapperPath(),
                EndTime = endTime,
                ResourcePath = resourcePath,
                SubTypeId = subTypeId,
            };
        }
    }
}
