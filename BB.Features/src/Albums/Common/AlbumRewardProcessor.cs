/*
 * Applies album side effects of a reward in two independent steps. First it updates the featured
 * dock badge counter for the reward's album. Then, for album-completion achievement rewards, it
 * sets the visibility amount of each matching album badge in the game session to the recompletion
 * round. Each step returns early when the reward has no options.
 */
using System.Linq;
using BB.Features.Albums.Common.Communication;
using BB.Features.AchievementBadges;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.Albums.Common
{
	internal class AlbumRewardProcessor : IRewardProcessor
	{
		private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
		private readonly GameSession _gameSession;

		public AlbumRewardProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository, GameSession gameSession)
		{
			_featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
			_gameSession = gameSession;
		}

		public void Process(RewardModel reward)
		{
			ProcessNewCounter(reward);
			ProcessAlbumRound(reward);
		}

		private void ProcessNewCounter(RewardModel reward)
		{
			var options = reward.Options;
			if (options == null)
			{
				return;
			}
			var featuredDockTopItem = options.FeaturedDockTopItem;
			// Only a top item of badge type NewCounter updates the counter, using its Count for
			// the album in options.AlbumId.
			if (featuredDockTopItem != null && featuredDockTopItem.Type == CardInfo.BadgeType.NewCounter)
			{
				_featuredDocksBadgeDataRepository.UpdateCounter(ItemType.Album, options.AlbumId, featuredDockTopItem.Count);
			}
		}

		private void ProcessAlbumRound(RewardModel reward)
		{
			// All three conditions must hold: the event is AlbumCompleted, the type is
			// Achievement, and options are present.
			if (reward.Event != RewardEvent.AlbumCompleted || reward.Type != RewardType.Achievement || reward.Options == null)
			{
				return;
			}
			var albumBadges = _gameSession.AchievementBadges.Where(b => IsAlbumBadge(b, reward.Options.AlbumId));
			foreach (var badge in albumBadges)
			{
				// Each matching badge needs an existing visibility entry keyed by its achievement
				// id, and its amount is replaced rather than incremented.
				_gameSession.AchievementBadgesVisibility[badge.achievement_id].Amount = reward.Options.Recomplete.Round;
			}
		}

		private static bool IsAlbumBadge(AchievementBadgeDto badge, int albumId)
		{
			// A badge matches only if it is of Album type, has options, and its album_id equals
			// the reward's album id.
			return badge.GetBadgeType() == AchievementBadgeType.Album && badge.options != null && badge.options.album_id == albumId;
		}
	}
}
