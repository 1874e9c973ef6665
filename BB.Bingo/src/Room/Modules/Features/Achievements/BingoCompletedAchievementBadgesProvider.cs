/*
 * Builds a JSON array of the session's completed achievement badges for the given places. A badge
 * is kept only if the game info lists its achievement and its place passes In(places). Each kept
 * badge carries its visibility Amount. The list is then sorted by visibility priority through the
 * nested comparer before Newtonsoft serializes it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Badge;
using BB.Features.AchievementBadges;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Bingo.Room.Modules.Features.Achievements
{
    internal class BingoCompletedAchievementBadgesProvider : ICompletedAchievementBadgesProvider
    {
        private const int DefaultAmount = 0;
        
        private readonly GameSession _gameSession;
        
        public BingoCompletedAchievementBadgesProvider(GameSession gameSession)
        {
            _gameSession = gameSession;
        }
        
        public string GetBadges(params AchievementBadgePlace[] places)
        {
            var dtos = new List<CompletedAchievementBadgeDto>();

            foreach (var achievementBadgeDto in _gameSession.AchievementBadges.Where(b =>
                _gameSession.GameInfo.Achievements.ContainsKey(b.achievement_id)))
            {
                if (achievementBadgeDto.GetBadgePlace().In(places))
                {
                    // An achievement with no visibility entry is sent with DefaultAmount.
                    var amount = _gameSession.AchievementBadgesVisibility.TryGetValue(achievementBadgeDto.achievement_id, out var visibility)
                        ? visibility.Amount
                        : DefaultAmount;
                    dtos.Add(achievementBadgeDto.ToCompletedDto(amount));
                }
            }

            // The order is ascending by priority, so a badge with priority 1 comes before one with
            // 2. A badge whose achievement has no visibility entry sorts as priority 0. List.Sort
            // is not stable, so badges with equal priorities may change order.
            dtos.Sort(new CompletedAchievementBadgeDtoComparer(_gameSession));

            return JsonConvert.SerializeObject(dtos);
        }
        
        private sealed class CompletedAchievementBadgeDtoComparer : IComparer<CompletedAchievementBadgeDto>
        {
            private readonly Dictionary<int, int> _priorityMapper;

            public CompletedAchievementBadgeDtoComparer(GameSession gameSession)
            {
                // Keyed by each visibility's own AchievementId rather than by the dictionary key.
                // If two entries share an id, the one enumerated later wins.
                _priorityMapper = new Dictionary<int, int>(gameSession.AchievementBadgesVisibility.Count);
                foreach (var visibility in gameSession.AchievementBadgesVisibility.Values)
                {
                    _priorityMapper[visibility.AchievementId] = visibility.Priority;
                }
            }

            public int Compare(CompletedAchievementBadgeDto x, CompletedAchievementBadgeDto y)
            {
                _priorityMapper.TryGetValue(x.achievement_id, out var xPriority);
                _priorityMapper.TryGetValue(y.achievement_id, out var yPriority);

                return xPriority.CompareTo(yPriority);
            }
        }
    }
}
