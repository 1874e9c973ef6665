/*
 * Builds GameSession objects from server DTOs: CreateUser builds the signed-in player from an
 * authentication response, and CreateFriend builds another player from game data alone. Both use a
 * common builder. It fills levels, albums and badges first, then inventory and profile,
 * collections, city levels, moderators, active cities and daily bonus, after which game info is
 * attached. The user path also sets subscriptions, moderators, preloader, preview, invite reward
 * and teams unlock level. Private friends take a shorter builder that skips collections, city
 * levels, moderators, active cities and daily bonus, and forces JustMe privacy. Static collection
 * items and cities come from the injected repositories.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BB.Features.AchievementBadges;
using BB.Features.Assets.Dto;
using BB.Features.CityPreview.Dtos;
using BB.Features.CityPreview.Models;
using BB.Features.CollectionItems;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Converters;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.MapMilestones.Models;
using BB.Features.Models;
using BB.Features.Models.Album;
using BB.Features.Models.Collections;
using BB.Features.Models.Preloader;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Subscriptions.Models;
using BB.Features.User;
using BB.Features.User.Avatar;
using BB.Features.User.Inventory.Levels;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using CollectionDto = BB.Features.Communication.Authentication.Dto.CollectionDto;

namespace BB.Features.Communication
{
    partial class GameSessionFactory : IGameSessionFactory
    {
        /// <summary>
        /// Stored as the profile flag when the dto has no flag; unlike a real flag it is not
        /// uppercased.
        /// </summary>
        private const string DefaultFlag = "default";

        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IStaticLevelInfoRepository _levelsRepository;
        /// <summary>
        /// Applied as a conjunction: a static collection item is kept only when every filter
        /// accepts it, and an empty array keeps all items.
        /// </summary>
        private readonly ICollectionItemFilter[] _collectionItemFilters;

        public GameSessionFactory(
            IStaticDataRepository staticDataRepository,
            IStaticLevelInfoRepository levelsRepository,
            ICollectionItemFilter[] collectionItemFilters
        )
        {
            _staticDataRepository = staticDataRepository;
            _levelsRepository = levelsRepository;
            _collectionItemFilters = collectionItemFilters;
        }

        public GameSession CreateUser(AuthenticationResponse response)
        {
            // Only the first account of the response is read; an empty accounts array makes this
            // index throw.
            AccountDto account = response.accounts[0];
            GameSession gameSession = CreateGameSessionCommon(account.game, account.oAuth.type);
            FillUserGameSession(gameSession, account.game);
            // Runs after the common builder and replaces the empty moderator set it created with
            // the ids from the response.
            FillModeratorList(response, gameSession);
            FillPreloader(response, gameSession);
            FillWithPreviewInfo(gameSession, account.game.preview_info);
            // When the dto has no invite reward, InviteReward keeps the value it had on the new
            // session.
            FillWithInviteRewardInfo(gameSession, account.game.inviteReward);
            FillWithTeamsUnlockLevel(gameSession, response);
            return gameSession;
        }

        public GameSession CreateFriend(GameDto gameDto)
        {
            // Private friends skip collections, city levels, moderators, active cities and daily
            // bonus; public friends are always given the Facebook OAuth type because only the game
            // dto is available here.
            GameSession gameSession = gameDto.isPrivate
                ? CreatePrivateGameSessionCommon(gameDto)
                : CreateGameSessionCommon(gameDto, OAuthType.Facebook);
            // Game info is attached to private and public friends alike, but subscriptions are set
            // only on the user path.
            FillFriendGameSession(gameSession, gameDto);
            return gameSession;
        }

        private static void FillWithInviteRewardInfo(GameSession gameSession, InviteRewardDto inviteReward)
        {
            if (inviteReward != null)
            {
                gameSession.InviteReward =
                    new InviteRewardInfo(inviteReward.creditsAmount, inviteReward.maxFriends, inviteReward.applicableLevel);
            }
        }

        private static void FillWithCityLevels(GameSession gameSession, GameDto gameDto)
        {
            // A missing city_progress gives an empty map rather than null, so CityLevels is set
            // either way.
            gameSession.CityLevels = gameDto.city_progress == null
                ? new Dictionary<int, BB.Features.City.Models.CityProgressModel>()
                : CreateCityLevels(gameDto.city_progress);
        }

        private static void FillWithLevels(GameSession gameSession, GameDto gameDto)
        {
            if (gameDto.levels != null)
            {
                // Keyed by level id; ToDictionary throws if two levels share an id.
                gameSession.Levels = gameDto.levels.ToDictionary(l => l.id, l => l);
            }
            else
            {
                gameSession.Levels = new Dictionary<long, LevelDto>(0);
            }
        }

        private static void FillWithModerators(GameSession gameSession, GameDto gameDto)
        {
            // Gives every session a non-null set; CreateUser later replaces it through
            // FillModeratorList, while friends keep it empty.
            gameSession.Moderators = new HashSet<string>();
        }

        private static void FillWithAlbums(GameSession gameSession, GameDto gameDto)
        {
            // albums and its visibility are read without null checks, so the dto must carry both;
            // only the profile tab and the friend album list may be null.
            AlbumsVisibilityDto visibilityDto = gameDto.albums.visibility;

            ProfileTab profileTab = visibilityDto.profile_tab != null ? new ProfileTab(visibilityDto.profile_tab.album_id) : null;

            FriendAlbum[] friendAlbums;
            if (visibilityDto.friend_albums != null)
            {
                // One FriendAlbum per dto entry in the same order; a null list yields an empty
                // array instead of null.
                friendAlbums = new FriendAlbum[visibilityDto.friend_albums.Length];
                for (var i = 0; i < visibilityDto.friend_albums.Length; i++)
                {
                    FriendAlbumDto friendAlbum = gameDto.albums.visibility.friend_albums[i];
                    friendAlbums[i] = new FriendAlbum(friendAlbum.album_id, friendAlbum.friend_badge_button);
                }
            }
            else
            {
                friendAlbums = Array.Empty<FriendAlbum>();
            }

            gameSession.AlbumsInfo = new AlbumsInfo(
                new AlbumVisibilityInfo(
                    visibilityDto.profile_badge,
                    profileTab,
                    friendAlbums));
        }

        private static void FillWithBadgesVisibility(GameSession gameSession, GameDto gameDto)
        {
            gameSession.AchievementBadgesVisibility =
                AchievementBadgeVisibilityModelConverter.ToModelsDictionary(gameDto.badges_visibility);
        }

        private static void FillWithBadges(GameSession gameSession, GameDto gameDto)
        {
            // Copies the dto list into a new List, so later changes to the session list do not
            // touch the dto; the dto list must not be null.
            gameSession.AchievementBadges = new List<AchievementBadgeDto>(gameDto.badges);
        }

        private static void FillWithBadgesBoard(GameSession gameSession, GameDto gameDto)
        {
            gameSession.BadgesBoard = new BadgesBoardModel(gameDto.badges_board.visibility);
        }

        private static void FillWithDailyBonus(GameSession gameSession, GameDto gameDto)
        {
            gameSession.DailyBonus = CreateDailyBonusModel(gameDto);
        }

        private static void FillWithTeamsUnlockLevel(GameSession gameSession, AuthenticationResponse authenticationResponse)
        {
            // Null when the response has no clans section.
            gameSession.TeamsUnlockLevel = authenticationResponse.clans?.unlockAtLevel;
        }

        private static void FillPreloader(AuthenticationResponse response, GameSession gameSession)
        {
            // Preloader becomes null when either the preloader section or its asset is missing.
            AssetDto asset = response.preloader?.asset;
            gameSession.Preloader = asset != null
                ? new PreloaderModel(asset.id, asset.revision)
                : null;
        }

        private static void FillModeratorList(AuthenticationResponse response, GameSession gameSession)
        {
            // A missing moderator list yields an empty set; repeated ids collapse into one.
            gameSession.Moderators = new HashSet<string>(response.moderatorList?.userIDs ?? Enumerable.Empty<string>());
        }

        private static DailyBonus.Models.DailyBonusModel CreateDailyBonusModel(GameDto gameDto)
        {
            // The dto timestamp, converted to a DateTime, is the server time the daily bonus model
            // is built against.
            var serverTimeStamp = gameDto.timestamp.ToDateTime();
            return DailyBonus.Extensions.DailyBonusDtoExtensions.ToModel(gameDto.daily_bonus, serverTimeStamp);
        }

        private static Dictionary<int, Achievement> CreateAchievements(GameDto gameDto)
        {
            // No achievements gives an empty map with zero capacity instead of null.
            if (gameDto.achievements.IsNullOrEmpty())
            {
                return new Dictionary<int, Achievement>(0);
            }

            var achievements = new Dictionary<int, Achievement>(gameDto.achievements.Count);
            // Each entry maps an achievement id to a long converted with ToDateTime into the
            // collected date; for example, {4: t} gives Achievement { Id = 4, CollecteDate =
            // t.ToDateTime() }.
            foreach (KeyValuePair<int, long> achievement in gameDto.achievements)
            {
                int id = achievement.Key;
                var model = new Achievement
                {
                    Id = id,
                    CollecteDate = achievement.Value.ToDateTime()
                };
                achievements.Add(id, model);
            }

            return achievements;
        }

        private static Dictionary<int, StarsProgressItem> CreateStars(GameDto gameDto)
        {
            // There are two empty cases: no city_stars at all, or city_stars without cities. Both
            // give an empty map, not null.
            if (gameDto.city_stars == null)
            {
                return new Dictionary<int, StarsProgressItem>();
            }

            var citiesStars = gameDto.city_stars.cities;
            var starsByCity = new Dictionary<int, StarsProgressItem>(citiesStars.IsNullOrEmpty() ? 0 : citiesStars.Count);
            if (citiesStars.IsNullOrEmpty())
            {
                return starsByCity;
            }

            // One StarsProgressItem per city id, copying stars_amount and progress unchanged.
            foreach (KeyValuePair<int, StarsProgressDto> starsProgress in citiesStars)
            {
                int cityId = starsProgress.Key;
                StarsProgressDto progress = starsProgress.Value;
                starsByCity[cityId] = new StarsProgressItem
                {
                    StarsAmount = progress.stars_amount,
                    Progress = progress.progress
                };
            }

            return starsByCity;
        }

        private static Dictionary<int, MapMilestoneData> CreateMilestones(GameDto gameDto)
        {
            if (gameDto.milestone_data.IsNullOrEmpty())
            {
                return new Dictionary<int, MapMilestoneData>();
            }

            var badgesCountPerCity = gameDto.milestone_data;
            var milestonePerCity = new Dictionary<int, MapMilestoneData>(badgesCountPerCity.Count);
            // Each city's milestone dto is converted with ToModel and stored under the same city
            // id.
            foreach (var cityId in badgesCountPerCity.Keys)
            {
                milestonePerCity[cityId] = badgesCountPerCity[cityId].ToModel();
            }

            return milestonePerCity;
        }

        private static Dictionary<int, BB.Features.City.Models.CityProgressModel> CreateCityLevels(Dictionary<int, CityProgressDto> citiesProgresses)
        {
            var progresses = new Dictionary<int, BB.Features.City.Models.CityProgressModel>(citiesProgresses.Count);
            foreach (KeyValuePair<int, CityProgressDto> cityProgress in citiesProgresses)
            {
                // Add cannot hit a duplicate here because the keys come from another dictionary.
                progresses.Add(cityProgress.Key, CityProgressDataConverter.ToModel(cityProgress.Value));
            }

            return progresses;
        }

        private static Dictionary<PowerUpType, long> CreatePowerUps(GameDto gameDto)
        {
            var powerUps = new Dictionary<PowerUpType, long>();
            // A null dto or a null powerups map gives an empty dictionary.
            if (gameDto != null)
            {
                Dictionary<string, int> powerups = gameDto.powerups;
                if (powerups != null)
                {
                    foreach (var powerup in powerups)
                    {
                        // Keys are numeric strings cast straight to PowerUpType, so "3" becomes
                        // (PowerUpType)3. int.Parse throws FormatException on a non-numeric key.
                        // Keys such as "3" and "03" map to the same type, and the later one
                        // overwrites. Amounts widen from int to long.
                        PowerUpType type = (PowerUpType) int.Parse(powerup.Key);
                        int amount = powerup.Value;
                        powerUps[type] = amount;
                    }
                }
            }

            return powerUps;
        }

        private static HashSet<string> CreateBlockList(GameDto gameDto)
        {
            // Only the blocked_id of each entry is kept; repeated ids collapse into one.
            return gameDto.block_list == null
                ? new HashSet<string>()
                : new HashSet<string>(gameDto.block_list.Select(b => b.blocked_id));
        }

        private static Dictionary<SubscriptionType, SubscriptionStatus> CreateSubscriptions(GameDto gameDto)
        {
            var subscriptions = new Dictionary<SubscriptionType, SubscriptionStatus>();
            if (!gameDto.subscriptions.IsNullOrEmpty())
            {
                foreach (KeyValuePair<string, string> pair in gameDto.subscriptions)
                {
                    // Entries whose key or value is not an integer are skipped, as are those
                    // mapping to an Undefined type or status; for example, {"2":"1"} stores
                    // (SubscriptionType)2 with (SubscriptionStatus)1 unless either is Undefined.
                    if (int.TryParse(pair.Key, out int s) && int.TryParse(pair.Value, out int st))
                    {
                        var subscriptionType = (SubscriptionType) s;
                        var subscriptionStatus = (SubscriptionStatus) st;
                        if ((subscriptionType != SubscriptionType.Undefined) &&
                            (subscriptionStatus != SubscriptionStatus.Undefined))
                        {
                            subscriptions[subscriptionType] = subscriptionStatus;
                        }
                    }
                }
            }

            return subscriptions;
        }

        private static void FillWithActiveCities(GameSession gameSession, GameDto gameDto)
        {
            // Without active cities in the dto, ActiveCities keeps whatever the new GameSession
            // held.
            if (gameDto.activeCities != null)
            {
                var activeCities = new Dictionary<int, ActiveCity>(gameDto.activeCities.Length);
                foreach (ActiveCityDto cityDto in gameDto.activeCities)
                {
                    // Keyed by cityId; a repeated id keeps the last entry.
                    activeCities[cityDto.cityId] = new ActiveCity(cityDto.cityId, cityDto.preview);
                }

                gameSession.ActiveCities = activeCities;
            }
        }

        private static void FillWithPreviewInfo(GameSession gameSession, PreviewInfoDto previewInfoDto)
        {
            if (previewInfoDto != null)
            {
                gameSession.PreviewInfo =
                    new PreviewInfo(previewInfoDto.isBingoPreviewUser, previewInfoDto.isSlotPreviewUser);
            }
            else
            {
                // Missing preview info falls back to PreviewInfo.Default, so the user path always
                // sets PreviewInfo.
                gameSession.PreviewInfo = PreviewInfo.Default;
            }
        }

        static string ResolveCountryCode(string countryCode)
        {
            // Null or empty gives string.Empty; otherwise the code is uppercased invariantly, so
            // "us" becomes "US".
            return string.IsNullOrEmpty(countryCode) ? string.Empty : countryCode.ToUpperInvariant();
        }

        static UserProfileModel CreateUserProfileModel(GameDto gameDto)
        {
            var userProfile = new UserProfileModel()
            {
                UserId = gameDto.user_id.ToString(),
                UserName = ResolveUserName(gameDto),
                Email = new UserEmailModel(gameDto.email, null, null),
                Flag = ResolveFlag(gameDto),
                Gender = gameDto.gender.ToGenderType(),
                Avatar = UserAvatarConverter.ToModel(gameDto.avatar),
                Privacy = ResolveAccessLevel(gameDto)
            };
            return userProfile;
        }

        private static string ResolveFlag(GameDto gameDto)
        {
            return string.IsNullOrEmpty(gameDto.flag) ? DefaultFlag : gameDto.flag.ToUpperInvariant();
        }

        private static string ResolveUserName(GameDto gameDto)
        {
            // Without a first name the result is empty even when lastname is set. Both parts are
            // trimmed and joined by one space: " Ann " and "Lee " give "Ann Lee".
            if (string.IsNullOrEmpty(gameDto.name))
            {
                return string.Empty;
            }

            return !string.IsNullOrEmpty(gameDto.lastname)
                ? gameDto.name.Trim() + " " + gameDto.lastname.Trim()
                : gameDto.name.Trim();
        }

        static Privacy ResolveAccessLevel(GameDto gameDto)
        {
            // The stored inventory preference is cast directly to Privacy; when preferences or
            // inventory is absent the profile defaults to Public.
            if (gameDto.preferences?.inventory != null)
            {
                return (Privacy) gameDto.preferences.inventory;
            }

            return Privacy.Public;
        }

        /// <summary>
        /// The tickets name the unlocked cities; the last one unlocked is the highest id.
        /// </summary>
        static int CalculateLastUnlockedBingoCity(int[] cityTickets)
        {
            // An empty array gives 0, and {3, 7, 5} gives 7; the only caller checks for null
            // before calling.
            return cityTickets.Length > 0 ? cityTickets.Max() : 0;
        }

        static IList<int> CollectWooCities(GameDto gameDto)
        {
            // A missing link anywhere in city_modules.woo.enabled_cities yields an empty list;
            // otherwise the dto's list itself is returned.
            if (gameDto.city_modules?.woo?.enabled_cities == null)
            {
                return Array<int>.Empty;
            }

            return gameDto.city_modules.woo.enabled_cities;
        }

        void FillUserGameSession(GameSession gameSession, GameDto gameDto)
        {
            FillWithUserGameInfo(gameSession, gameDto);
        }

        void FillFriendGameSession(GameSession gameSession, GameDto gameDto)
        {
            FillWithFriendGameInfo(gameSession, gameDto);
        }

        void FillWithUserGameInfo(GameSession gameSession, GameDto gameDto)
        {
            gameSession.GameInfo = CreateGameInfoCommon(gameDto);
            // Only the user gets subscriptions; the friend path sets game info alone.
            gameSession.Subscriptions = CreateSubscriptions(gameDto);
        }

        void FillWithFriendGameInfo(GameSession gameSession, GameDto gameDto)
        {
            gameSession.GameInfo = CreateGameInfoCommon(gameDto);
        }

        GameInfoModel CreateGameInfoCommon(GameDto gameDto)
        {
            // frames, daubers, boosts and smilies are passed to HashSet constructors, which throw
            // on null, so the dto must supply them; duplicates collapse. MuteList always starts
            // empty, and a missing deeplink_data gives a default DeeplinkDataModel.
            var gameInfoModel = new GameInfoModel
            {
                TotalBingos = gameDto.bingos,
                TotalStars = gameDto.city_stars?.total_amount ?? 0,
                CardsPlayed = gameDto.cards_played,
                Frames = new HashSet<int>(gameDto.frames),
                Daubers = new HashSet<int>(gameDto.daubers),
                Boosts = new HashSet<object>(gameDto.boosts),
                Smilies = new HashSet<int>(gameDto.smilies),
                BlockList = CreateBlockList(gameDto),
                MuteList = new HashSet<string>(),
                Achievements = CreateAchievements(gameDto),
                StarsProgress = CreateStars(gameDto),
                MapMilestonesData = CreateMilestones(gameDto),
                CitiesCompleted = gameDto.city_completed,
                WooActiveCities = CollectWooCities(gameDto),
                PowerUps = CreatePowerUps(gameDto),
                LastPlayedBingoCityId = gameDto.last_city_visit_bingo,
                LastPlayedSlotsCityId = gameDto.last_city_visit_slots,
                DeeplinkDataModel = gameDto.deeplink_data?.ToModel() ?? new BB.Features.FeaturedSystem.Components.Model.DeeplinkDataModel()
            };

            int[] cityTickets = gameDto.city_tickets;
            // CityTickets and LastUnlockedBingoCityId are set only when the dto has tickets;
            // otherwise they keep the model's defaults.
            if (cityTickets != null)
            {
                gameInfoModel.CityTickets = new HashSet<int>(cityTickets);
                gameInfoModel.LastUnlockedBingoCityId = CalculateLastUnlockedBingoCity(cityTickets);
            }

            return gameInfoModel;
        }

        GameSession CreateGameSessionCommon(GameDto gameDto, OAuthType oAuthType)
        {
            var gameSession = new GameSession();

            // This must run before FillWithUserInfo, because it fills gameSession.Levels, which
            // the next call hands to the level repository.
            SetPublicUserProfileData(gameSession, gameDto);
            FillWithUserInfo(gameSession, gameDto, gameSession.Levels, oAuthType);
            // Depends on the injected static data repository and the filters, unlike the other
            // fill steps.
            FillWithCitiesCollections(gameSession, gameDto);
            FillWithCityLevels(gameSession, gameDto);
            FillWithModerators(gameSession, gameDto);
            FillWithActiveCities(gameSession, gameDto);
            FillWithDailyBonus(gameSession, gameDto);
            return gameSession;
        }

        GameSession CreatePrivateGameSessionCommon(GameDto gameDto)
        {
            var gameSession = new GameSession();

            SetPublicUserProfileData(gameSession, gameDto);
            // Follows the same order rule as the common builder: SetPublicUserProfileData has
            // already filled Levels.
            FillWithUserInfo(gameSession, gameDto, gameSession.Levels, OAuthType.Facebook);
            // Set after the profile is built, which overrides whatever ResolveAccessLevel read
            // from the dto preferences.
            gameSession.UserProfile.Privacy = Privacy.JustMe;

            return gameSession;
        }

        void SetPublicUserProfileData(GameSession gameSession, GameDto gameDto)
        {
            FillWithLevels(gameSession, gameDto);
            FillWithAlbums(gameSession, gameDto);
            FillWithBadgesVisibility(gameSession, gameDto);
            FillWithBadges(gameSession, gameDto);
            FillWithBadgesBoard(gameSession, gameDto);
        }

        void FillWithUserInfo(
            GameSession gameSession,
            GameDto gameDto,
            Dictionary<long, LevelDto> levels,
            OAuthType oAuthType)
        {
            // fb_user_id is stored as the social network id whatever the oAuthType is.
            gameSession.SocialNetworkId = gameDto.fb_user_id;
            gameSession.UserInventory = CreateUserInventoryModel(gameDto, levels, oAuthType);
            gameSession.UserProfile = CreateUserProfileModel(gameDto);
            gameSession.CountryCode = ResolveCountryCode(gameDto.country);
        }

        void FillWithCitiesCollections(GameSession gameSession, GameDto gameDto)
        {
            // Reads all static collection items and keeps those that every filter accepts, before
            // pairing them with the player's collections.
            CollectionItemDto[] collectionItemDtos = _staticDataRepository.CollectionItems
                .Where(i => _collectionItemFilters.All(f => f.Filter(i))).ToArray();

            CreateCitiesCollections(gameSession, collectionItemDtos, gameDto.collections);
        }

        UserInventoryModel CreateUserInventoryModel(
            GameDto gameDto,
            Dictionary<long, LevelDto> levels,
            OAuthType oAuthType)
        {
            // Level info comes from the repository, using the player's level number and the levels
            // map built from the dto.
            LevelInfoModel levelInfo = _levelsRepository.Get(gameDto.level, levels);
            var inventoryModel = new UserInventoryModel
            {
                OAuthType = oAuthType,
                Coins = gameDto.coins,
                Credits = gameDto.credits,
                Experience = gameDto.xp,
                DateCreated = gameDto.date_created.ToDateTime(),
                LevelInfo = levelInfo,
                UserType = gameDto.user_type,
                FrameId = gameDto.current_frame,
                DauberId = gameDto.dauber_id,
                DauberColor = gameDto.dauber_color,
                TierMultipliers = new TierMultipliersModel()
            };

            return inventoryModel;
        }

        void CreateCitiesCollections(
            GameSession gameSession,
            IReadOnlyCollection<CollectionItemDto> collections,
            IReadOnlyCollection<CollectionDto> completedCollections)
        {
            // Indexes the player's collections by id, with a repeated id keeping the last entry;
            // completedCollections must not be null, since its Count is read.
            var compCollection = new Dictionary<int, CollectionDto>(completedCollections.Count);
            foreach (CollectionDto collection in completedCollections)
            {
                compCollection[collection.id] = collection;
            }

            gameSession.CollectionItemsById = new Dictionary<int, CollectionItem>(collections.Count);
            ReadOnlyDictionary<int, CityDto>.ValueCollection cities = _staticDataRepository.City.Values;
            var dict = new Dictionary<int, List<CollectionItem>>(cities.Count);
            foreach (CollectionItemDto collection in collections)
            {
                var isLocked = false;
                var amount = 0;
                // A static item found among the player's collections is built with both flags true
                // and that entry's amt; the others get false and 0. For example, a player entry
                // {id 11, amt 3} gives item 11 an amount of 3.
                if (compCollection.TryGetValue(collection.id, out CollectionDto collectionDto))
                {
                    isLocked = true;
                    amount = collectionDto.amt;
                }

                CollectionItem item = CollectionDtoExtensions.ToCollection(collection, isLocked, isLocked, amount);
                int cityId = collection.city_id;
                // Groups items by city_id while also indexing each one by its Id.
                if (dict.TryGetValue(cityId, out List<CollectionItem> l))
                {
                    l.Add(item);
                }
                else
                {
                    dict[cityId] = new List<CollectionItem> {item};
                }

                gameSession.CollectionItemsById[item.Id] = item;
            }

            gameSession.Collections = new Dictionary<int, Collection>(cities.Count);
            // Every static city gets a Collection, which is empty when no item names that city.
            // Items whose city_id matches no static city are reachable only through
            // CollectionItemsById. For example, items 10 and 11 in city 1 and item 20 in city 2,
            // with cities 1, 2 and 3, give collections of 2, 1 and 0 items.
            foreach (CityDto city in cities)
            {
                if (!dict.TryGetValue(city.id, out List<CollectionItem> items))
                {
                    items = new List<CollectionItem>(0);
                }

                var collection = new Collection(city.id, items);
                gameSession.Collections[city.id] = collection;
            }
        }
    }
}
