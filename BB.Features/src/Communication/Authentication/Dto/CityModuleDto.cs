/*
 * Collects every per-city module configuration into one object, with one field per module named
 * after its JSON key. Newtonsoft fills the modules the payload includes and leaves the rest null.
 * Eight fields, among them woo, trivia and bff, are read through
 * DefaultInstanceInsteadOfEmptyArrayConverter instead of the default reader. blitz_quests is the
 * only field with an initializer, so it is the only one a reader can use without a null check.
 */
using System.Collections.Generic;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta;
using BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer;
using BB.Features.Communication.User.Dto;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.GameFeature.Communication.Dto;
using BB.Features.Piggy.Common.Communication.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CityModuleDto
    {
        public DynamicCityCollectionDto dynamic_city_collection;

        /// <summary>
        /// DefaultInstanceInsteadOfEmptyArrayConverter is applied here to a dictionary and further
        /// down to single objects such as woo and gacha, so the same attribute covers both shapes.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<string, BlitzEventDto[]> blitz_events;

        /// <summary>
        /// Despite its name, this has the same Dictionary&lt;string, BlitzEventDto[]&gt; shape as
        /// blitz_events; CityDataDto.card_sale is a different type, CardSaleCityDto.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<string, BlitzEventDto[]> card_sale;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public WooDto woo;

        public TurboBingoDto turbo_bingo;

        /// <summary>
        /// Keys are ints while JSON object keys are strings, so Newtonsoft converts each key: "3"
        /// becomes 3, and a non-numeric key fails the read.
        /// </summary>
        public Dictionary<int, EnabledDto> boosts;

        public MiniGameDto minigames;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public SecondChanceDto shadow_card_second_chance;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public BffDto bff;

        public DaubToCollectDto daub_to_collect;

        /// <summary>
        /// The JSON key and the type name differ here: catch_bird fills CatchToCollectDto. The same
        /// holds for clock_tower, personal_progressive, save_up, reveal, bingo_apple and aim, so
        /// trace these modules by key, not by type name.
        /// </summary>
        public CatchToCollectDto catch_bird;

        public MatchTwoDaubsDto clock_tower;

        public LightsOnDto lights_on;

        public DaubOMeterDto personal_progressive;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public TriviaDto trivia;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public HosDto hos;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public GachaDto gacha;

        public SecretKeyDto secret_key;
        
        public BlackOutDto blackout;
        
        public MetaChallengeDto meta_challenge;

        public ScratchCardsDto save_up;

        public HammerRootDto hammer;

        public GemsCardsDto reveal;

        public CityPlayerTournamentDto player_tournament;

        public DoorsDto doors_infinity;

        public PyramidDto pyramid;

        public PirateDto pirate;

        public BigWinJackpotDto big_win_jackpot;

        public BigWinDto big_win;

        public DiceMetaDto dice_meta;

        public PiggyDto piggy;

        public CityPreloaderDto city_preloader;

        public ExplanationVideoDto explanation_video;

        public DynamicPatternDto dynamic_patterns;

        public LightningDto lightning_bonus;

        public BlastDto blast;

        public HorseRaceDto horse_race;

        public BeeDto bingo_bee;

        public GameOptionsDto game_options;

        public RoundSummaryOptionsDto round_summary_options;

        /// <summary>
        /// Unlike its snake_case neighbours, this field is camelCase. Newtonsoft matches the member
        /// name ignoring case, so the JSON key must be roomHeader; room_header would not match.
        /// </summary>
        public HeaderDto roomHeader;

        public ThanksgivingDto thanksgiving;

        public DiceDto dice;

        public CardDiscountDto card_discount;

        public ColoringDto coloring;

        public CraftCityDto craft;

        public SpecialChestDto special_chest;

        public CatchAndFireDto catch_and_fire;

        public DaubAndFillDto daub_and_fill;

        public FtueDto ftue_tutorial;

        public WomenSoccerDto aim;

        public StoryTrailDto story_trail;

        public HiddenItemsDto bingo_apple;

        public CommunalSymbolDto communal_symbol;

        public PlainTrailDto plain_trail;

        public DaubByColorDto daub_by_color;

        public PickPackDto pick_pack;

        public HiddenObjectsDto hidden_objects;

        public MinionsDto minions;

        public ChefDto chef;

        public WaitRackTipsDto wait_rack_tips;

        public WinningPatternDto winning_pattern;

        public HighlightWinningPatternDto highlight_winning_pattern;

        public Bingo90Dto bingo_90;

        public BallSliderDto ball_slider;

        public BallCallerDto ball_caller;

        public StatsDto stats_panel;

        public BalloonsModuleDto balloons;

        public YouCanWinDto you_can_win;

        public RanksDto ranks;

        public HistoryRackDto history_rack;

        public CollectiblesDto collectibles_table;

        public PowerUpsDto powerups;

        public BingoPatternsDto bingo_patterns;

        public RoundStatusDto round_status;

        public RoundPlayersDto round_players;

        public MobileLayoutDto round_mobile_layout;

        public XToGoDto xtg;

        public GameFeatureDto game_feature;

        public ShadowCardDto shadow_card;

        public CollectionMechanicsDto collections;

        public FakeDaubDto fake_daub;

        public MergeDto bingo_merge;

        public ObstacleTrailDto obstacle_trail;

        public PickCrabDto pick_crab;

        public BingoProgressiveDto bingo_progressive;

        /// <summary>
        /// The empty-array initializer leaves an empty array, not null, when the key is absent. An
        /// explicit JSON null still overwrites it with null under Newtonsoft's default null
        /// handling.
        /// </summary>
        public QuestDto[] blitz_quests = new QuestDto[0];
    }
}
