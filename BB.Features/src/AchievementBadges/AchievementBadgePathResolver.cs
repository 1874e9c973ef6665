/*
 * Maps achievement badges to resource paths for chat, leaderboard and profile. It dispatches on
 * the badge kind to either the album or the chef path resolver. Chat and leaderboard lookups take
 * a badge object and switch on its runtime type. Profile lookups take only a badge type and an id.
 */
using System;
using BB.Features.AchievementBadges.Badges;
using BB.Features.Albums.Common;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.AchievementBadges
{
    public class AchievementBadgePathResolver : IAchievementBadgePathResolver
    {
        private readonly IAlbumResourcesPathResolver _albumPathResolver;
        private readonly IChefResourcesPathResolver _chefPathResolver;

        public AchievementBadgePathResolver(IAlbumResourcesPathResolver albumPathResolver, IChefResourcesPathResolver chefPathResolver)
        {
            _albumPathResolver = albumPathResolver;
            _chefPathResolver = chefPathResolver;
        }
        
        /// <summary>
        /// An album badge passes only its FeatureId. A chef badge also passes its subtype,
        /// converted into a path-level badge type.
        /// </summary>
        public string GetChatPath(AchievementBadgeBase badge)
        {
            switch (badge)
            {
                case AlbumAchievementBadge albumAchievementBadge:
                    return _albumPathResolver.GetBadgeChatPath(albumAchievementBadge.FeatureId);
                case ChefAchievementBadge chefAchievementBadge:
                    // ToBadgeType gives SecretCategoryCompleted its own path type.
                    // CookOffCompleted, MenuCompleted and any other value share the default type.
                    return _chefPathResolver.GetBadgeChatPath(chefAchievementBadge.FeatureId, chefAchievementBadge.Subtype.ToBadgeType());
                default:
                    // EmptyAchievementBadge matches neither case and ends up here. So does a null
                    // badge, because type patterns never match null.
                    throw new ArgumentOutOfRangeException(nameof(badge), badge, null);
            }
        }

        public string GetLeaderboardPath(AchievementBadgeBase badge)
        {
            switch (badge)
            {
                case AlbumAchievementBadge albumAchievementBadge:
                    return _albumPathResolver.GetBadgeLeaderboardPath(albumAchievementBadge.FeatureId);
                case ChefAchievementBadge chefAchievementBadge:
                    return _chefPathResolver.GetBadgeLeaderboardPath(chefAchievementBadge.FeatureId, chefAchievementBadge.Subtype.ToBadgeType());
                default:
                    throw new ArgumentOutOfRangeException(nameof(badge), badge, null);
            }
        }

        /// <summary>
        /// This works from a type and an id rather than a badge, because profile view models carry
        /// only those two values.
        /// </summary>
        public string GetProfilePath(AchievementBadgeType type, int metaId)
        {
            switch (type)
            {
                case AchievementBadgeType.Album:
                    return _albumPathResolver.GetBadgeProfilePath(metaId);
                case AchievementBadgeType.Chef:
                    return _chefPathResolver.GetBadgeProfilePath(metaId);
                default:
                    // Unlike the badge-based lookups, an unsupported type here throws an
                    // AppException instead of ArgumentOutOfRangeException.
                    throw new Core.AppException($"Badge type {type} is not supported by profile!");
            }
        }
    }
}
