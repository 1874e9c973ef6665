/*
 * Creates and caches chat-sized badge views for achievement badges, so repeated requests for one
 * badge reuse the same scene node. GetAchievementBadge returns null for an inactive badge;
 * otherwise it looks up or builds a ChatBadgeView from the game, the remote loader and the badge's
 * resolved chat path. Dispose releases every view built so far.
 */
using System;
using System.Collections.Generic;
using BB.Assets.Download;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;
using BB.Features.AchievementBadges.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages
{
    public class AchievementBadgeSymbolProvider : IAchievementBadgeSymbolProvider, IDisposable
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IAchievementBadgePathResolver _achievementBadgePathResolver;
        /// <summary>
        /// One view per badge key, matched by AchievementBadgeBase's default equality; each view
        /// lives until Dispose.
        /// </summary>
        private readonly Dictionary<AchievementBadgeBase, ChatBadgeView> _badges;

        public AchievementBadgeSymbolProvider(
            Game game,
            IRemoteResourceLoader remoteResourceLoader,
            IAchievementBadgePathResolver achievementBadgePathResolver
        )
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _achievementBadgePathResolver = achievementBadgePathResolver;
            _badges = new Dictionary<AchievementBadgeBase, ChatBadgeView>();
        }

        public AbstractNode GetAchievementBadge(
            AchievementBadgeBase badge,
            Size size
        )
        {
            // Nothing is cached for an inactive badge, so if it becomes active later, its next
            // request builds a view.
            if (!badge.IsActive)
            {
                return null;
            }

            // On a cache hit the size argument plays no part; only the first request for a badge
            // sets its size.
            if (_badges.TryGetValue(badge, out var badgeView))
            {
                return badgeView.Content;
            }

            badgeView = new ChatBadgeView(_game, _remoteResourceLoader, size, _achievementBadgePathResolver.GetChatPath(badge), badge.ShowAmount, badge.Amount);

            _badges[badge] = badgeView;

            return badgeView.Content;
        }

        public void Dispose()
        {
            foreach (var badge in _badges.Values)
            {
                badge.Dispose();
            }
        }
    }
}
