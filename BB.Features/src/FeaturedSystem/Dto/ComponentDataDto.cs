/*
 * Payload of one component as read by Newtonsoft.Json, with field names matching the JSON keys.
 * The fields cover every component kind, so any one component fills only some of them. Missing
 * value-type fields keep their defaults, while nullable ones stay null, which tells an absent
 * value apart from zero or false.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    using System.Collections.Generic;
    using BB.Features.Assets.Dto;
    using BB.Features.Communication.Converters;
    using BB.Features.Communication.Rewards.Dto;
    using BB.Features.FeaturedSystem.Modules.FriendsList.Dto;
    using BB.Features.StyleUi.Common.Dto;
    using Newtonsoft.Json;

    public class ComponentDataDto
    {
        public int action;

        /// <summary>
        /// feature_id is read through DefaultIfNull, the same converter ComponentDto uses for its
        /// component id.
        /// </summary>
        [JsonConverter(typeof(DefaultIfNull))]
        public ulong feature_id;

        public int product_id;
        public string name;

        /// <summary>
        /// input and loop are read through JankyBoolConverter instead of the default bool handling,
        /// as are several flags on FeatureDto.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool input;

        public string inputValue;
        public string alias;
        public string product_url;

        public string title;
        public string description;

        public string img_url;

        /// <summary>
        /// RATES, COINS
        /// </summary>
        public string currency_type;

        /// <summary>
        /// force-display price in USD despite product region
        /// </summary>
        public bool forceUSD;

        public string cost;
        public string product_sku;

        public int sale_id;
        public string offer_id;
        public string offer_hash;
        public string purchase_type;
        public string purchase_context;
        /// <summary>
        /// Nested entries use the same ComponentDto shape, so a component can hold a whole subtree
        /// of components.
        /// </summary>
        public ComponentDto[] sub_components;

        public string cta;

        public string scene;
        public string asset;

        public AssetDto asset_dto;
        public string js_method;

        public string img;
        
        public string text;

        public string rule_statement;

        /// <summary>
        /// close_on_action and action_id are nullable, so a null or missing key leaves them null
        /// rather than 0.
        /// </summary>
        public int? close_on_action;
        
        public string cost_amount;
        
        public string cost_type_id;

        public string method_params_json;

        public string end_point;

        public string method;

        public string subscription_id;

        public string game_config_class;

        public string json_data;

        public string one_reward_method;

        public string one_reward_property;

        public string raw_text;

        public string param;

        public int? action_id;

        public string font;

        public int validation_regexp;

        public string validation_expression;

        public bool is_required_field;

        /// <summary>
        /// The values are untyped, so nested JSON arrives as whatever Json.NET creates for object
        /// targets.
        /// </summary>
        public IReadOnlyDictionary<string, object> instant_reward_server_context;

        public string state;

        /// <summary>
        /// part of "nick_and_flag_component_id_" component scheme
        /// </summary>
        public string url;

        public int? rate;

        /// <summary>
        /// JsonIgnore keeps Json.NET from reading or writing start, so it stays null after
        /// deserialization unless code sets it. stop is read normally.
        /// </summary>
        [JsonIgnore] public long? start;
        public long? stop;
        public bool? showDescriptiveText;

        public int? type;

        public int? rotation_rate;
        public int? pulse_rate;

        /// <summary>
        /// Three-state flags: null when absent, which differs from an explicit false.
        /// </summary>
        public bool? override_price;
        public bool? override_price_multiplier;
        public bool? override_price_discount;

        public FriendsListComponentFriendDto[] friends;

        /// <summary>
        /// from 0 to 1
        /// </summary>
        public float bg_alpha;

        public int v_padding;
        public int h_padding;

        /// <summary>
        /// possible values: 
        /// left, center, right, top, bottom
        /// 
        /// </summary>
        public string align;

        /// <summary>
        /// Item type for fly a reward
        /// </summary>
        public int type_id;

        /// <summary>
        /// Collection name for fly a reward
        /// </summary>
        public string item_id;

        /// <summary>
        /// Amount of reward
        /// </summary>
        public long? amount;

        [JsonConverter(typeof(JankyBoolConverter))]
        public bool loop;

        public bool is_manageable_animation;

        public bool synchronized_animation;

        public int cross_out_strategy;

        public string cross_out_color;

        public string cross_out_thickness;

        public RewardDto reward;

        public RewardViewDto[] reward_views;

        public bool visible;

        public StyleUiDto style_ui;
        
        public string video_player_type;

        public string video_instrumentation_group_id;
    }
}
