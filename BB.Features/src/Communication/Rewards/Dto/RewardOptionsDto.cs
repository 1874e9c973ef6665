/*
 * Flat union of optional reward details: every option any reward type may carry sits side by side
 * in one object. The server fills only the keys a given reward uses, and every other field keeps
 * its default. A RewardDto holds one of these as options, and rewards can nest further RewardDto
 * entries, so rewards form a tree.
 */
using BB.Features.Feed.Dto;
using BB.Features.GradualUnlock.Dto;
using BB.Features.StyleUi.Common.Dto;
using BB.Utils;
using Newtonsoft.Json;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;

namespace BB.Features.Communication.Rewards.Dto
{
    public class RewardOptionsDto
    {
        public int otherXP;
        public int bingoXP;
        public int vipXP;
        public string vipXpPercentage;
        /// <summary>
        /// Nullable fields such as this one stay null when the key is absent, so a missing value
        /// can be told apart from an explicit 0. Non-nullable fields collapse both cases to the
        /// default.
        /// </summary>
        public long? date_expiration;
        /// <summary>
        /// Both id fields go through the same custom converter that RewardDto.item_id uses.
        /// </summary>
        [JsonConverter(typeof(AnyToIntConverter))]
        public int? inventory_round_id;
        [JsonConverter(typeof(AnyToIntConverter))]
        public int? item_id;
        public long amount;
        public bool? empty_prize;
        public RewardSize size;
        public string type;
        public int originalAmount;
        public BragInfoDto brag;
        public bool first_purchase;
        public int hours_purchased;
        public int seconds_purchased;
        public long base_timestamp;
        public string reward_string;
        public int city_id;
        public int collection_id;
        public int? city_level;
        public string instanceName;
        public float weight;
        public int? mode_id;
        public float multiplier;
        public long initial_amount;
        public int set_id;
        public int credits_reward;
        
        public int album_id;
        public int sticker_index;
        
        public int restaurant_id;
        public bool first_dish_ready_to_cook;
        public int? base_amount;
        
        public string asset_type;
        public int album_set_id;
        public bool is_new;
        public bool isIngredientFromUncookedDish;
        
        /// <summary>
        /// Child rewards nest here, and their own options may hold rewards again, so code that
        /// walks them must recurse.
        /// </summary>
        public RewardDto[] rewards;
        public string title;
        public string description;
        public int? rarity;
        public int sector;
        public int loot_table_id;
        public int loot_table_item_id;
        public int loot_package_id;
        public int? jackpot_start_amount;
        public bool from_chest;
        public string asset;
        public string gift_text;
        public string gift_image;
        public string gift_duration;
        public int? album_reward_amount;
        public int expiration_days;
        public FeaturedDockTopItemDto featured_dock_top_item;
        public int? reward_mode_number;
        public int promo_event_type_id;
        public RecompleteInfoDto recompletion;
        public bool isStarFeatureEnabled;
        /// <summary>
        /// Each of these per-feature sub-objects is non-null only when the payload includes that
        /// key.
        /// </summary>
        public MetaChallengeOptionsDto meta_challenge;
        public ScratchCardsOptionsDto save_up;
        public BlastOptionsDto blast;
        public DiceOptionsDto dice;
        public ColoringOptionsDto coloring;
        public CraftOptionsDto craft;
        public MarketOptionsDto market;
        public HiddenObjectsDto hidden_objects;
        public PickPackOptionsDto pickPack;
        public PickCrabOptionsDto pickCrab;
        public PlayerTournamentOptionsDto player_tournament;
        public PvpOptionsDto pvp;
        public CardDiscountBoostOptionsDto cardDiscountBoost;
        
        public bool is_tradable;
        public string skin_name;
        public bool isSpecialIngredient;
        public bool isFeaturedIngredient;
        public string ingredientSignatureState;
        public bool shareByDefault;
        public int? chest_type;
        public string chest_skin;
        /// <summary>
        /// Array of staged chest entries; it is null when the key is missing.
        /// </summary>
        public StagedChestRewardOptionsDto[] staged_chest;
        public int[] item_ids;
        public int feature_id;
        public int feature_uid;
        public bool show_confirmation;
        public int chest_summary_order;
        public int milestone_id;
        public int? dtc_meta_challenge_points;
        public bool is_extra_loot;
        public ChefStoreBenefitOptionsDto chef_store_benefit;
        public StyleUiDto style_ui;
        public ChefTierProgressDto chef_tier_progress;
        public ChefTierLevelUpOptionsDto chef_tier_up;
        public ChefExtraDishRewardDto extra_dish_reward;
        public ChefExternalTipDto chef_tip;
        public PantryPassRewardOptionsDto pantry_pass;
        public PantryPassBenefitRewardOptionsDto pantry_pass_benefit;
        public bool is_jackpot;
        public bool visible_in_store;
        public bool visible_on_bcs;
        public string staged_chest_uuid;
        public int staged_chest_ingredient_shuffles_amount;
        public bool is_leader_board_unlocked;
        public ChooseYourRewardOptionsDto choose_your_reward;
        public ChooseYourRewardChoiceOptionsDto choose_your_reward_choice;
        public string recovery_id;
        
        /// <summary>
        /// The fields from here on are again plain optional values or sub-objects with no
        /// converters.
        /// </summary>
        public FtueDto ftue;
        public bool hide_share_reward_popup;
        public GradualUnlockTriggerDto gradualUnlock;
        public CollectionPassOptionsDto collection_pass;

        /// <summary>
        /// ToString hands the whole object to ClassDescriptionBuilder.AutoDescribe, so it covers
        /// every field without a hand-written list.
        /// </summary>
        public override string ToString() => new ClassDescriptionBuilder().AutoDescribe(this, false).Build();
    }
}
