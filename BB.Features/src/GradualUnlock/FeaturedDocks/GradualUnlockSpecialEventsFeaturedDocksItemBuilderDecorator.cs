/*
 * Wraps a special-events featured-dock item builder so every item it builds also carries a
 * gradual-unlock lock state. The With* badge calls keep no state in the wrapper. They only pass
 * their arguments to the inner builder, which collects them. Build then has the inner builder
 * create the item and sets its lock state from the resolver, using the SpecialEvents feature.
 */
using System;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.GradualUnlock.Model;
using BB.Features.SpecialEvents.Common;
using BB.Utils;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    /// <summary>
    /// Wraps the special-events item builder. Every With* call forwards to the inner builder and
    /// returns this wrapper, so a chain still ends in this Build.
    /// </summary>
    internal class GradualUnlockSpecialEventsFeaturedDocksItemBuilderDecorator : ISpecialEventsFeaturedDocksItemBuilder
    {
        /// <summary>
        /// The wrapped builder holds all badge settings made through the With* calls, because this
        /// wrapper stores none of its own.
        /// </summary>
        private readonly ISpecialEventsFeaturedDocksItemBuilder _itemsBuilder;
        /// <summary>
        /// Called once per Build and always with GradualUnlockFeature.SpecialEvents, so every item
        /// from this builder gets that feature's lock state.
        /// </summary>
        private readonly IGradualUnlockFeaturedDocItemLockStateResolver _itemLockStateResolver;

        public GradualUnlockSpecialEventsFeaturedDocksItemBuilderDecorator(
            ISpecialEventsFeaturedDocksItemBuilder itemsBuilder,
            IGradualUnlockFeaturedDocItemLockStateResolver itemLockStateResolver)
        {
            _itemsBuilder = itemsBuilder;
            _itemLockStateResolver = itemLockStateResolver;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithBadge(BadgeType badgeType)
        {
            _itemsBuilder.WithBadge(badgeType);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithTimerBadge(DateTime endTime)
        {
            _itemsBuilder.WithTimerBadge(endTime);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithCounterBadge(int? counter)
        {
            _itemsBuilder.WithCounterBadge(counter);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithAvailableItemBadge(int? additionalItemType, DateTime endTime)
        {
            _itemsBuilder.WithAvailableItemBadge(additionalItemType, endTime);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithLevelAvailableBadge(bool isLevelAvailable)
        {
            _itemsBuilder.WithLevelAvailableBadge(isLevelAvailable);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithCurrentMissionBadge(int? currentMission)
        {
            _itemsBuilder.WithCurrentMissionBadge(currentMission);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithProgressBarBadge(int? progressBar, BadgeState badgeState)
        {
            _itemsBuilder.WithProgressBarBadge(progressBar, badgeState);
            return this;
        }

        public ISpecialEventsFeaturedDocksItemBuilder WithDataBadge<TData>(TData model) where TData : class
        {
            // TData is inferred from model here, so the inner builder receives the same generic
            // type argument the caller used.
            _itemsBuilder.WithDataBadge(model);
            return this;
        }

        public Item Build(DateTime endTime, string resourcePath, int subTypeId = 0)
        {
            // The end time, resource path and subtype id pass through unchanged, and a caller that
            // omits subTypeId sends 0.
            var item = _itemsBuilder.Build(endTime, resourcePath, subTypeId);
            // Lock state is set after the inner builder runs, so it always overrides whatever the
            // inner builder set.
            item.LockState = _itemLockStateResolver.Resolve(GradualUnlockFeature.SpecialEvents);

            // The item returned is the one the inner builder produced, with only LockState set
            // here.
            return item;
        }
    }
}
