/*
 * User and game state in one object: profile fields, balances, owned cosmetics, achievements,
 * per-city data and progress, the nested CityModuleDto, map and tournament data, and daily bonus
 * figures. Fields are public and named after their JSON keys, so Newtonsoft fills them directly.
 * Several fields go through CommaSeparatedStringConverter<int> or
 * DefaultInstanceInsteadOfEmptyArrayConverter instead. Only frames, daubers, smilies, boosts and
 * legacy_slots_ids start as empty arrays; every other reference field is null until the payload
 * sets it.
 */
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.User.Avatar.Dtos;
using BB.Features.CityPreview.Dtos;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Tutorial.Steps;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class GameDto
    {
        public UserAvatarDto avatar;

        public string fb_user_id;

        public int user_id;

        public UserType user_type;

        public string name;

        public string email;

        public string lastname;

        public long date_created;

        public string locale;

        public string flag;

        public string gender;

        public int timezone;

        public string status;

        public int level;

        /// <summary>
        /// xp, credits and coins are long while level is int, so balances above int.MaxValue
        /// (2,147,483,647) fit.
        /// </summary>
        public long xp;

        public long credits;

        public long coins;

        public int cards_played;

        public int keys;

        public int bingos;

        public string contest_collected;

        public BlockListDto[] block_list;

        public string team_members;

        public string team_contest_id;

        public bool is_muted;

        public string country;

        public bool isPrivate;

        public int current_frame;

        public int dauber_id;

        public int dauber_color;

        /// <summary>
        /// Read through CommaSeparatedStringConverter&lt;int&gt;; the empty-array initializer keeps
        /// the field non-null when the key is absent, and daubers and smilies follow the same
        /// pattern.
        /// </summary>
        [JsonConverter(typeof(CommaSeparatedStringConverter<int>))]
        public int[] frames = new int[0];

        [JsonConverter(typeof(CommaSeparatedStringConverter<int>))]
        public int[] daubers = new int[0];

        [JsonConverter(typeof(CommaSeparatedStringConverter<int>))]
        public int[] smilies = new int[0];

        public Dictionary<string, int> powerups;

        /// <summary>
        /// Int-keyed dictionaries here and below, such as achievements, city_completed,
        /// city_progress and milestone_data, get their keys converted from JSON strings. So "12"
        /// becomes 12, and a non-numeric key fails the whole read.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<int, long> achievements;

        public AchievementBadgeVisibilityDto[] badges_visibility;

        public AchievementBadgeDto[] badges;

        public CollectionDto[] collections;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<int, int> city_completed;

        public long timestamp;

        public TutorialStepId[] tutorial_completed;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<string, string> subscriptions;

        public int last_city_visit;

        public int last_city_visit_bingo;

        public int last_city_visit_slots;

        public DeeplinkDataDto deeplink_data;

        public AlbumsDto albums;

        /// <summary>
        /// Uses the same converter as frames but has no initializer, so unlike frames it is null
        /// when the key is absent.
        /// </summary>
        [JsonConverter(typeof(CommaSeparatedStringConverter<int>))]
        public int[] city_tickets;

        public SlotsDailyDto slots_daily;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public PreferencesDto preferences;

        public CityDataDto[] city_data;

        public Dictionary<int, CityProgressDto> city_progress;

        public CityModuleDto city_modules;

        public RewardDto[] bingo_rounds;

        public LevelDto[] levels;

        public EnabledDto payment_flow;

        public EnabledDto passport;

        public bool bonus_rooms_on_map_enabled;

        public CityStarsDto city_stars;

        public Dictionary<int, MapMilestoneDataDto> milestone_data;

        public string ocid;

        public BadgesBoardDto badges_board;

        public InviteRewardDto inviteReward;

        public PreviewInfoDto preview_info;

        public ActiveCityDto[] activeCities;

        public MapDto map;

        public PlayerTournamentDto[] tournaments;

        public FeaturedDocksDto featuredDocks;

        public Dictionary<int, RewardDto[]> city_achievement_reward_override;

        public DailyBonusDto daily_bonus;

        public Dictionary<string, bool> client_feature_state;
        /// <summary>
        /// From here on, the daily credit and coin figures are split into separate int parts (base,
        /// elite, team, trs, collection, gift and limited-time), with next dates and expiration
        /// held as long.
        /// </summary>
        public int credits_daily;

        public int coins_daily;

        public int base_credits_daily;

        public int elite_credits_daily;

        public int team_credits_daily;

        public int trs_credits_daily;

        public long credits_next_date;

        public int credits_gift_bonus;

        public int credits_limited_time_bonus;

        public long credits_limited_expiration;

        public int base_coins_daily;

        public int trs_coins_daily;

        public int collection_coins_daily;

        public long coins_next_date;

        public string daily_bonus_state;

        public string dwSessionId;

        public FtueDto ftue;

        public bool hasAppleAccount;

        public bool connect_gift_available;

        /// <summary>
        /// Here boosts is an array of BoostDto, unlike CityModuleDto.boosts, which is an int-keyed
        /// map of EnabledDto.
        /// </summary>
        public BoostDto[] boosts = new BoostDto[0];

        public CollectionPassDto collectionPass;

        public int[] legacy_slots_ids = new int[0];
    }
}
