/*
 * Builds sorted profile badge view models from the badges and visibility table that the game
 * session holds. A badge is kept only if its place matches, it has a visibility entry and that
 * entry allows the place. It then becomes an album or chef model whose target id comes from the
 * badge options. Each model gets its path from the path resolver and its completion from the
 * session's achievements. Clickability depends on the album's status for album badges and on the
 * server's profile-button flag for chef badges. The friend overload narrows clickability further
 * using the friend's albums.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Status;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.FeaturedSystem;
using BB.Features.Models.Album;
using BB.Features.Models.Badge;

namespace BB.Features.AchievementBadges.Profile
{
    internal class AchievementBadgeProfileViewModelsFactory : IAchievementBadgeProfileViewModelsFactory
    {
        /// <summary>
        /// This threshold applies to every badge type, not only albums. An amount of 1 hides the
        /// count and 2 shows it.
        /// </summary>
        private const int AlbumMinAmountToShow = 2;

        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IAchievementBadgePathResolver _achievementBadgePathResolver;
        private readonly IAlbumFacade _albumFacade;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;

        public AchievementBadgeProfileViewModelsFactory(GameSession gameSession, IStaticDataRepository staticDataRepository, IAchievementBadgePathResolver achievementBadgePathResolver, IAlbumFacade albumFacade, IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
            _achievementBadgePathResolver = achievementBadgePathResolver;
            _albumFacade = albumFacade;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public IReadOnlyList<AchievementBadgeProfileViewModel> Create(AchievementBadgePlace place)
        {
            var result = new List<AchievementBadgeProfileViewModel>();
            
            foreach (var badge in _gameSession.AchievementBadges)
            {
                if (badge.GetBadgePlace() != place)
                {
                    continue;
                }

                // A badge with no visibility entry for its achievement id is skipped, not shown by
                // default.
                if (!_gameSession.AchievementBadgesVisibility.TryGetValue(badge.achievement_id, out var visibilityModel))
                {
                    continue;
                }

                if (!visibilityModel.IsVisible(place))
                {
                    continue;
                }
                
                var type = badge.GetBadgeType();
                switch (type)
                {
                    case AchievementBadgeType.Album:
                        // The target id comes from the options field that matches the type:
                        // album_id for albums and restaurant_id for chefs.
                        var albumId = badge.options.album_id;
                        result.Add(CreateBadgeProfileViewModel(AchievementBadgeType.Album, albumId, visibilityModel));
                        break;
                    case AchievementBadgeType.Chef:
                        var restaurantId = badge.options.restaurant_id;
                        result.Add(CreateBadgeProfileViewModel(AchievementBadgeType.Chef, restaurantId, visibilityModel));
                        break;
                    default:
                        // One badge of an unsupported type throws and aborts building the whole
                        // list.
                        throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
            
            // Sort uses CompareTo, so the highest priority comes first. List.Sort is unstable, so
            // badges with equal priority have no guaranteed order.
            result.Sort();
            
            return result;
        }

        /// <summary>
        /// Builds the same list, then limits clickability to badges whose target id matches a
        /// friend's album that has its button enabled.
        /// </summary>
        public IReadOnlyList<AchievementBadgeProfileViewModel> Create(AchievementBadgePlace place, FriendAlbum[] friendAlbums)
        {
            var configs = Create(place);

            foreach (var badge in configs)
            {
                // Every badge, chef or album, is looked up by its TargetId among the friend
                // albums' AlbumId values.
                var friendAlbum = friendAlbums.FirstOrDefault(a => a.AlbumId == badge.TargetId);
                // The &= can only turn clickability off. A badge that was already unclickable
                // stays so, and one with no matching album becomes unclickable.
                badge.IsClickable &= friendAlbum != null && friendAlbum.ButtonEnabled;
            }
            
            return configs;
        }
        
        private AchievementBadgeProfileViewModel CreateBadgeProfileViewModel(AchievementBadgeType type, int metaId, AchievementBadgeVisibilityModel badge)
        {
            return new AchievementBadgeProfileViewModel
            {
                Type = type,
                TargetId = metaId,
                Amount = badge.Amount,
                ShowAmount = badge.Amount >= AlbumMinAmountToShow,
                Path = _achievementBadgePathResolver.GetProfilePath(type, metaId),
                IsCompleted = _gameSession.GameInfo.Achievements.ContainsKey(badge.AchievementId),
                IsClickable = IsBadgeClickable(type, metaId, badge),
                Priority = badge.Priority
            };
        }

        /// <summary>
        /// Album badges depend on the album's current status; every other type uses the visibility
        /// model's ProfileButton flag.
        /// </summary>
        private bool IsBadgeClickable(AchievementBadgeType type, int metaId, AchievementBadgeVisibilityModel badge)
        {
            if (type == AchievementBadgeType.Album)
            {
                return IsAlbumBadgeClickable(metaId);
            }
            else
            {
                return badge.ProfileButton;
            } 
        }

        private bool IsAlbumBadgeClickable(int albumId)
        {
            // Open albums are clickable. Any status other than Open or ViewOnly is not.
            switch (_albumFacade.GetStatus(albumId))
            {
                case AlbumStatus.Open:
                    return true;
                case AlbumStatus.ViewOnly:
                    // A view-only album is clickable unless album tutorial configs are available
                    // and one exists for this album. In that case clickability follows whether
                    // that tutorial has been shown.
                    if (_featuredSystemGameConfigs.AlbumTutorialConfigs.IsAvailable)
                    {
                        var albumTutorialConfig = _featuredSystemGameConfigs.AlbumTutorialConfigs.Configs
                            .FirstOrDefault(c => c.Data.album_id == albumId);
                        if (albumTutorialConfig != null)
                        {
                            return albumTutorialConfig.Data.IsTutorialShown;
                        }
                    }

                    return true;
                default:
                    return false;
            }
        }
    }
}
